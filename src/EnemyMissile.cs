/*
 * A ranged enemy that walks in its facing direction until it is within StopDistanceToPlayer of the
 * player on x, then stops and fires its gun at a fixed interval. Walking and the start of firing
 * happen only while the game state is GAME.
 */
using System.Collections;
using UnityEngine;

public class EnemyMissile : BaseEnemy
{
    public int GunId = 0;
    public Transform WeaponParents;
    private Gun myGun;
    /// <summary>
    /// Keeps IFire from starting more than once; clearing it lets Update walk the enemy and start
    /// IFire again.
    /// </summary>
    protected bool isFireStarted = false;
    protected Quaternion StartWeaponPos;
    public float StartSpeed = 2.0f;
    public float StopDistanceToPlayer = 3.0f;
    protected float FireDelayAfterStop = 1.0f;

    protected override void Start ()
    {
        base.Start();
        StartWeaponPos = WeaponParents.localRotation;
        SetGun(GunId);
        SetWalkAnim(true);
        isFireStarted = false;
        FireDelayAfterStop = CommonVariables.FireDelayAfterStop;
    }

    /// <summary>
    /// Replaces any existing gun with a new instance of the prefab at gunId, parented to
    /// WeaponParents at its origin.
    /// </summary>
    protected void SetGun(int gunId)
    {
        if(myGun)
        {
            Destroy(myGun.gameObject);
        }
        GunId = gunId;
        GameObject gun = Instantiate(CommonGun.instance.EnemyGuns[GunId].prfGun, WeaponParents);
        myGun = gun.GetComponent<Gun>();
        myGun.transform.localPosition = Vector3.zero;
    }

    protected override void Update()
    {
        base.Update();
        if(GameStateManager.GAME_STATE != GameStateManager.GameState.GAME)
        {
            return;
        }

        if(!isFireStarted && Mathf.Abs(myTransform.position.x - PlayerCreator.ActivePlayerMain.transform.position.x) > StopDistanceToPlayer)
        {
            myTransform.position += new Vector3(Mathf.Sign(myTransform.localScale.x) * StartSpeed * Time.deltaTime, 0, 0);
        }
        else if(!isFireStarted)
        {
            isFireStarted = true;
            StartCoroutine("IFire");
        }
    }

    private IEnumerator IFire()
    {
        SetWalkAnim(false);

        // With a delay of 1 s, the first shot comes 1 s after stopping and the rest every 1.25 s,
        // until death or a state other than GAME ends the loop.
        yield return new WaitForSeconds(FireDelayAfterStop);
        while(true)
        {
            if (isDead || GameStateManager.GAME_STATE != GameStateManager.GameState.GAME)
            {
                break;
            }

            // Fires along the line from the muzzle to the gun's hidden DirectionChecker, so
            // bullets follow the gun's current orientation; Gun.Start must already have created
            // that checker.
            Vector3 direction = (myGun.DirectionChecker.position - myGun.AmmoInstPos.position).normalized;
            AmmoCreator.instance.CreateBullet(myGun.AmmoInstPos.position, direction, CommonGun.instance.EnemyGuns[GunId], myGun, 75);
            yield return new WaitForSeconds(FireDelayAfterStop * 1.25f);
        }

        yield return null;
    }
}
