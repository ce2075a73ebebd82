/*
 * Turns the menu's left and right button flags into player actions each frame while the game is
 * running and the player is alive. Holding a side sweeps the weapon and faces the player that way,
 * and releasing it fires once.
 */
using UnityEngine;

public class PlayerMotionControl : MonoBehaviour
{
    private PlayerMain myMain;
    private Transform myTransform;
    private Rigidbody2D myRigidbody;

    private Vector3 StartScale;
    private void Awake()
    {
        myMain = GetComponent<PlayerMain>();
        myRigidbody = GetComponent<Rigidbody2D>();

        myTransform = transform;
    }
    private void Start()
    {
        StartScale = myTransform.localScale;
    }
    private void Update()
    {
        if (GameStateManager.GAME_STATE == GameStateManager.GameState.GAME && myMain.isDead == false)
        {
            Control();
        }
    }

    private void Control()
    {
        // Outside ON_STAGE all four flags are cleared, so presses made between stages are not
        // acted on once the stage starts.
        if(MainLevelManager.instance.ActiveLevelScript.LevelState != LevelController.eLevelState.ON_STAGE)
        {
            GameMenuControl.instance.RIGHT_PUSH = false;
            GameMenuControl.instance.RIGHT_UP = false;
            GameMenuControl.instance.LEFT_PUSH = false;
            GameMenuControl.instance.LEFT_UP = false;
            return;
        }
        //KEY PUSHES
        if (GameMenuControl.instance.LEFT_PUSH == true)
        {
            myMain.myWeaponControl.RotateWeapon();
            if (myMain.myWeaponControl.isFiring == false)
            {
                // Facing stays unchanged while a shot is in progress.
                SetScaleXDirection(-1);
            }
        }
        if(GameMenuControl.instance.LEFT_UP == true)
        {
            UpCommon();
            // The release flag is consumed here, so one release fires exactly one shot.
            GameMenuControl.instance.LEFT_UP = false;
        }
        if(GameMenuControl.instance.RIGHT_PUSH == true)
        {
            myMain.myWeaponControl.RotateWeapon();
            if (myMain.myWeaponControl.isFiring == false)
            {
                SetScaleXDirection(1);
            }
        }
        if (GameMenuControl.instance.RIGHT_UP == true)
        {
            UpCommon();
            GameMenuControl.instance.RIGHT_UP = false;
        }
    }
    public void SetScaleXDirection(float direction)
    {
         // Only the sign of direction is used, and it is applied to the scale captured in Start;
         // for example, a start scale of (2, 2, 1) with direction -1 gives (-2, 2, 1).
         myTransform.localScale = new Vector3(Mathf.Sign(direction) * StartScale.x, StartScale.y, StartScale.z);
    }
    private void UpCommon()
    {
        myMain.myWeaponControl.ShotTheGun();        
    }
    private void Fire()
    {

    }
}
