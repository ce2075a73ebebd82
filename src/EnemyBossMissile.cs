/*
 * A boss that drops in spinning, then walks and fires as EnemyMissile does. Damage is ignored
 * until it lands. After landing, each non-fatal hit stops its firing, knocks it back, walks it
 * away from the player and reports the stage as postponed to the active level. The fatal hit runs
 * a coin sequence and reports the level won. Coroutines are started and stopped by name, so those
 * strings must match the method names.
 */
using System.Collections;
using UnityEngine;

public class EnemyBossMissile : EnemyMissile
{
    protected Vector3 StartPosition;

    protected bool isHitEffectWorking = false;

    protected bool isSoundPlayed = false;

    /// <summary>
    /// Set once the fatal hit is handled, so later hits return right after base.TakeDamage and the
    /// death sequence runs only once.
    /// </summary>
    protected bool isDeadLocal = false;

    /// <summary>
    /// True from the start of the entrance until landing; TakeDamage ignores every hit while it is
    /// set.
    /// </summary>
    protected bool isOnStart;

    protected override void Start()
    {
        base.Start();
        StartPosition = myTransform.position;
        SetWalkAnim(false);
        isFireStarted = false;

        isSoundPlayed = false;
        isHitEffectWorking = false;

        isOnStart = true;
        myTransform.position = myTransform.position + new Vector3(0, 1.5f, 0);
        StartCoroutine("IStartRotateAnim");
    }

    public void Restart()
    {
        // Stops anything still running, including firing, knockback and retreat, before the
        // entrance is replayed from the current position.
        StopAllCoroutines();
        StartPosition = myTransform.position;
        SetWalkAnim(false);
        // Clearing isFireStarted lets EnemyMissile.Update walk the boss in and start IFire again.
        isFireStarted = false;
 
        isSoundPlayed = false;
        isHitEffectWorking = false;

        isOnStart = true;
        myTransform.position = myTransform.position + new Vector3(0, 1.5f, 0);
        StartCoroutine("IStartRotateAnim");
    }

    private IEnumerator IStartRotateAnim()
    {
        float TotalRotation = 0;

        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.BossSpin);

        // Loops until both parts are done: a 1.5 unit descent at 2.5 units per second (0.6 s) and
        // a full spin at 650 degrees per second (about 0.55 s).
        while (TotalRotation < 360 || myTransform.position.y > StartPosition.y)
        {
            if (myTransform.position.y > StartPosition.y)
            {
                float sp = Time.deltaTime * 2.5f;
                Vector3 spVector = myTransform.position + new Vector3(0, -sp, 0);
                if (spVector.y < StartPosition.y)
                {
                    spVector.y = StartPosition.y;
                }
                myTransform.position = spVector;
            }
            if (TotalRotation < 360)
            {
                float rotateSpeed = Time.deltaTime * 650;
                TotalRotation += rotateSpeed;
                // The last step is trimmed so the spin totals exactly 360 degrees. At 355 degrees
                // with a 10.8 degree step, TotalRotation becomes 365.8 and the final rotation is
                // 5.
                if (TotalRotation > 360)
                {
                    rotateSpeed = 360 - (TotalRotation - rotateSpeed);
                    TotalRotation = 360;
                }
                myTransform.Rotate(0, 0, rotateSpeed);
            }

            yield return null;
        }

        myTransform.rotation = Quaternion.identity;
        myTransform.position = new Vector3(myTransform.position.x, StartPosition.y, myTransform.position.z);

        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.BossLand);
        EffectCreator.instance.CreateWalkFast(LowestPoint.position, myTransform.localPosition.x);
        CameraFollow.instance.PlayBossFirstCame();
        isOnStart = false;

        yield return null;
    }

    protected override void TakeDamage(HitData hitData, int damage, bool isHeadshot = false)
    {
        if (isOnStart)
        {
            return;
        }
        base.TakeDamage(hitData, damage, isHeadshot);

        if (isDeadLocal)
        {
            return;
        }

        // Stops the entrance, an earlier retreat and firing. isFireStarted stays true, so the boss
        // neither walks nor fires again until Restart clears it.
        StopCoroutine("IStartRotateAnim");
        StopCoroutine("IOnStagePostponed");
        StopCoroutine("IFire");

        myTransform.rotation = Quaternion.identity;
        myTransform.position = new Vector3(myTransform.position.x, StartPosition.y, myTransform.position.z);

        MainLevelManager.instance.ActiveLevelScript.OnBossDamaged(GetComponent<BaseEnemy>());

        // Stopping every coroutine ends any knockback or retreat before the coin sequence starts.
        if (isDead)
        {
            isDeadLocal = true;
            GameMenuControl.instance.PlayBossDeadEffect();
            StopAllCoroutines();
            StartCoroutine("IOnLevelFinished");
        }
        else
        {
            if (!isSoundPlayed)
            {
                isSoundPlayed = true;
                InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.BossSounds[1], 0.6f);
            }
            EffectCreator.instance.CreateHitBoss(myTransform.position);
            EffectCreator.instance.CreateBossDamage(myTransform.position + new Vector3(0, 0.85f, 0), damage);

            StartBossHitEffect();

            // The retreat was stopped above, so each hit restarts it from the beginning.
            StartCoroutine("IOnStagePostponed");
        }
    }

    public void StartBossHitEffect()
    {
        StopCoroutine("IHitEffect");
        StartCoroutine("IHitEffect");
        isHitEffectWorking = true;
    }

    private IEnumerator IHitEffect()
    {
        var player = PlayerCreator.ActivePlayerMain.transform;
        // Records the current horizontal gap to the player, pushes the boss 0.3 units further away
        // at 4 units per second, then slides it back until the gap equals the recorded one.
        float distance = Mathf.Abs(player.position.x - myTransform.position.x);
        var sign = -Mathf.Sign(player.position.x - myTransform.position.x);
        var farDistance = distance + 0.3f;
        float speed = 4;

        while (Mathf.Abs(player.position.x - myTransform.position.x) < farDistance)
        {
            myTransform.Translate(sign * Time.deltaTime * speed, 0, 0);

            yield return null;
        }
        while (Mathf.Abs(player.position.x - myTransform.position.x) > distance)
        {
            myTransform.Translate(-sign * Time.deltaTime * speed, 0, 0);

            yield return null;
        }

        isHitEffectWorking = false;
        yield return null;
    }

    private IEnumerator IOnLevelFinished()
    {
        // Five coins 0.1 s apart plus a 0.2 s pause put the win report about 0.7 s after the fatal
        // hit.
        for (int i = 0; i < 5; i++)
        {
            EffectCreator.instance.CreateCoin(myTransform.position + new Vector3(0, 0.75f, 0));
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);
        MainLevelManager.instance.ActiveLevelScript.OnLevelFinished(true);

        yield return null;
    }

    private IEnumerator IOnStagePostponed()
    {
        var player = PlayerCreator.ActivePlayerMain.transform;
        yield return new WaitForSeconds(0.5f);

        while (isHitEffectWorking)
        {
            yield return null;
        }

        // Walks backwards, opposite to the facing given by localScale.x, at StartSpeed until the
        // gap to the player reaches the absolute x of StartPosition.
        while (Mathf.Abs(myTransform.position.x - player.position.x) < Mathf.Abs(StartPosition.x))
        {
            myTransform.position += new Vector3(-Mathf.Sign(myTransform.localScale.x) * StartSpeed * Time.deltaTime, 0, 0);

            yield return null;
        }
        if (!isDead)
        {
            MainLevelManager.instance.ActiveLevelScript.OnStagePostponed(GetComponent<BaseEnemy>());
        }
        yield return null;
    }
}
