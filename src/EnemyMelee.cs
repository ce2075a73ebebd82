/*
 * A walking enemy that carries a randomly chosen melee weapon and plays its melee animation near
 * world x 0 while the level is on stage. On death it flings the weapon away with physics.
 */
using System.Linq;
using UnityEngine;

public class EnemyMelee : BaseEnemy
{
    public Transform WeaponsParent;

    protected float MovementSpeed = 2.0f;
    GameObject CreatedWeapon;

    protected override void Start ()
    {
        base.Start();
        SetWalkAnim(true);
        CreateMelee();
        // Applied after base.Start and weapon creation, replacing the 2.0 default with the shared
        // value.
        MovementSpeed = CommonVariables.EnemyMeleeMovementSpeed;
    }

    private void CreateMelee()
    {
        int index = Random.Range(0, CommonMeleeItems.instance.prfMeleeItems.Count);
        CreatedWeapon = Instantiate(CommonMeleeItems.instance.prfMeleeItems[index], WeaponsParent);
        CreatedWeapon.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void Update()
    {
        base.Update();

        myTransform.Translate(new Vector3(Mathf.Sign(myTransform.localScale.x) * MovementSpeed * Time.deltaTime, 0, 0));
        // Melee_1 is set only while the enemy is within 0.75 units of world x 0 and the level
        // state is ON_STAGE; otherwise it is cleared each frame.
        if (Mathf.Abs(myTransform.position.x) < 0.75f && MainLevelManager.instance.ActiveLevelScript.LevelState == LevelController.eLevelState.ON_STAGE)
        {
            myAnimator.SetBool("Melee_1", true);
        }
        else
        {
            myAnimator.SetBool("Melee_1", false);
        }
    }

    protected override void Die(HitData hitData)
    {
        base.Die(hitData);
        Rigidbody2D rb;
        // The weapon gets a light Rigidbody2D, pushed up by 35 to 50, pushed back against the
        // facing by 30 to 40, and spun by 300 to 400 torque with the facing's sign.
        rb = CreatedWeapon.AddComponent<Rigidbody2D>();
        rb.isKinematic = false;
        rb.mass = 0.1f;
        float upForce = Random.Range(35.0f, 50.0f);
        float backForce = Random.Range(30.0f, 40.0f);
        float spinTorque = Random.Range(300.0f, 400.0f);
        rb.AddForce(new Vector2(Mathf.Sign(myTransform.localScale.x) * -backForce, 0));
        rb.AddForce(new Vector2(0, upForce));
        rb.AddTorque(Mathf.Sign(myTransform.localScale.x) * spinTorque);

        EffectCreator.instance.CreateDie_1(myTransform.position + new Vector3(0, 0.85f, 0));
    }

    public override void OnAnimWalk()
    {
        base.OnAnimWalk();
    }
}
