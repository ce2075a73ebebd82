using UnityEngine;

/// <summary>
/// Base of every enemy: health and kill score, facing the player, its armour pieces, and the hit
/// and death handling that the subclasses build on.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
    public bool isBoss = false;
    /// <summary>
    /// The feet; spawners raise the enemy by its depth below the origin.
    /// </summary>
    public Transform LowestPoint;
    public int Health = 3;
    public int Score = 10;
    [HideInInspector]
    public bool isDead = false;

    protected Transform myTransform;
    protected Animator myAnimator;
    private int StartHealth;
    private string WalkingKey;
    private BaseArmor[] myArmors;

    protected virtual void Start()
    {
        myTransform = transform;
        myAnimator = GetComponentInChildren<Animator>();
        StartHealth = Health;
        WalkingKey = CommonVariables.EnemyAnimWalkingKeys[Random.Range(0, CommonVariables.EnemyAnimWalkingKeys.Length)];
        Rescale();
        myArmors = GetComponentsInChildren<BaseArmor>();
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Turns to face the player; the size is kept, only the sign of localScale.x changes, and the
    /// subclasses walk along that sign.
    /// </summary>
    public void Rescale()
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Sign(PlayerCreator.ActivePlayerMain.transform.position.x - transform.position.x) * Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    protected void SetWalkAnim(bool state)
    {
        myAnimator.SetBool(WalkingKey, state);
    }

    /// <summary>
    /// Receiver of ColliderEventHandler's SendMessage. Only a player bullet counts, and only once
    /// even when it touches head and body in the same step.
    /// </summary>
    private void vOnTriggerEnter2D(HitData hitData)
    {
        PlayerStandartBullet bullet = hitData.Collider.GetComponent<PlayerStandartBullet>();
        if (bullet == null || !hitData.Collider.enabled)
        {
            return;
        }
        hitData.Collider.enabled = false;

        BaseArmor armor = GetArmor(hitData.Type);
        if (armor != null)
        {
            armor.HitArmor(bullet.Damage, Mathf.Sign(myTransform.localScale.x));
        }
        else
        {
            TakeDamage(hitData, bullet.Damage, hitData.Type == HitData.eType.HEAD);
        }
        Destroy(bullet.gameObject);
    }

    /// <summary>
    /// The helmet for a head hit or the body armour for a body hit, while it is not broken.
    /// </summary>
    private BaseArmor GetArmor(HitData.eType type)
    {
        for (int i = 0; i < myArmors.Length; i++)
        {
            if (myArmors[i] != null && myArmors[i].HitCount > 0 && (int)myArmors[i].Type == (int)type)
            {
                return myArmors[i];
            }
        }
        return null;
    }

    protected virtual void TakeDamage(HitData hitData, int damage, bool isHeadshot = false)
    {
        if (isDead)
        {
            return;
        }
        Health -= damage;
        // Told before a death so a killing headshot already counts toward the bonus.
        MainLevelManager.instance.ActiveLevelScript.OnAnEnemyHit(isHeadshot);
        InGameAudioControl.instance.PlayAudio(isHeadshot ? InGameAudioControl.instance.HeadHit : InGameAudioControl.instance.BodyHit, 0f);
        if (Health <= 0)
        {
            Die(hitData);
        }
    }

    /// <summary>
    /// hitData is null for a direct death. The behaviour is disabled so it stops walking, but its
    /// coroutines, such as the boss's finish, run on until it is destroyed 2 seconds later.
    /// </summary>
    protected virtual void Die(HitData hitData)
    {
        isDead = true;
        PointController.instance.AddScore(Score);
        if (!isBoss)
        {
            EffectCreator.instance.CreateCoin(myTransform.position + new Vector3(0, 0.5f, 0));
        }

        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody2D>();
        }
        rb.isKinematic = false;
        rb.gravityScale = 1;
        // Falls away from the player, the way it faced.
        rb.AddForce(new Vector2(-Mathf.Sign(myTransform.localScale.x) * 30f, 40f));
        rb.AddTorque(Mathf.Sign(myTransform.localScale.x) * 200f);

        SetWalkAnim(false);
        enabled = false;
        Destroy(gameObject, 2f);
    }

    public void DieDirect()
    {
        if (!isDead)
        {
            Die(null);
        }
    }

    public float GetHealthPerct()
    {
        return (float)Health / StartHealth;
    }

    /// <summary>
    /// Animation event of the walk clip: a footstep while in GAME.
    /// </summary>
    public virtual void OnAnimWalk()
    {
        if (GameStateManager.GAME_STATE == GameStateManager.GameState.GAME)
        {
            InGameAudioControl.instance.PlayWalk(0);
        }
    }
}
