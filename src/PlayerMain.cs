/*
 * Acts as the hub of the player object: it caches the sibling player components in Awake so the
 * other player scripts reach each other through it, holds the current state, and handles contact
 * with enemies and enemy ammo. A hit either breaks armor or starts a one-time death sequence that
 * ends the level as lost after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMain : MonoBehaviour
{
    public ePlayerState State;
    public enum ePlayerState
    {
        IDLE,SWING_RIGHT,SWING_LEFT
    }

    #region SCRIPTS
    [HideInInspector]public PlayerMotionControl myMotionControl;
    [HideInInspector]public PlayerAnimatorControl myAnimatorControl;
    [HideInInspector]public PlayerWeaponControl myWeaponControl;
    [HideInInspector]public PlayerOutfitController myOutfit;
    #endregion
    [HideInInspector]public bool isDead = false;
    private Rigidbody2D myRigidbody;
    private Collider2D myCollider;

    private void Awake()
    {
        myMotionControl = GetComponent<PlayerMotionControl>();
        myAnimatorControl = GetComponent<PlayerAnimatorControl>();
        myWeaponControl = GetComponent<PlayerWeaponControl>();
        myOutfit = GetComponent<PlayerOutfitController>();

        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<Collider2D>();
    }
    private void Start()
    {
        SetState(ePlayerState.IDLE);
    }
    public void ResetForNewStage()
    {
        myWeaponControl.SetDefaultWeaponPos();
    }
    public void SetState(ePlayerState state)
    {
        State = state;
    }    
    public void Die(float direction)
    {
        // isDead lets the death sequence run only once, and the motion and weapon Update methods
        // stop reacting to input once it is set.
        if(!isDead)
        {
            isDead = true;
            GameMenuControl.instance.PlayPlayerDeadEffect();
            Vector3 EffPos = transform.position;
            EffPos.z = -2;
            EffectCreator.instance.CreateHitBoss(EffPos);
            myWeaponControl.SetDefaultWeaponPos();
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.BodyHit, 0);
            StartCoroutine(IDieing(direction));
        }
    }
    private IEnumerator IDieing(float direction)
    {
        // Leaving the GAME state here stops the motion and weapon updates and the walk sound,
        // since each of them requires GAME.
        GameStateManager.GAME_STATE = GameStateManager.GameState.FINISHING;
        myWeaponControl.myGun.DirectionChecker.gameObject.SetActive(false);
        AmmoCreator.instance.ResetForStageChange();
        myRigidbody.velocity = Vector2.zero;
        // Making the body dynamic with gravity and turning the collider into a trigger lets it
        // fall and spin through the scene instead of colliding.
        myRigidbody.isKinematic = false;
        myRigidbody.gravityScale = 1;
        myCollider.isTrigger = true;
        myRigidbody.AddForce(new Vector2(0, 50));
        myRigidbody.AddTorque(direction * 300);

        yield return new WaitForSeconds(0.75f);
        MainLevelManager.instance.ActiveLevelScript.OnLevelFinished(false);

        yield return null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Enemy")
        {
            // direction is +1 when the player is right of the enemy and -1 when left; for example,
            // a player at x 2 and an enemy at x 3 give -1, so the death torque is -300 and the
            // armor pieces are knocked toward +1.
            float direction = Mathf.Sign(transform.position.x - collision.transform.position.x);
            if (myOutfit.isArmorOn)
            {
                myOutfit.BreakArmors(-direction);
                // The armor absorbs the contact, and the enemy is killed through the object its
                // ColliderEventHandler forwards events to.
                collision.gameObject.GetComponent<ColliderEventHandler>().ObjToSendEvent.GetComponent<BaseEnemy>().DieDirect();
            }
            else
            {
                Die(direction);
            }
        }
        else if(collision.gameObject.tag == "EnemyAmmo")
        {
            float direction = Mathf.Sign(transform.position.x - collision.transform.position.x);
            if (myOutfit.isArmorOn)
            {
                Destroy(collision.gameObject);
                myOutfit.BreakArmors(-direction);
            }
            else
            {
                Die(direction);
                Destroy(collision.gameObject);
            }
        }
    }
}
