/*
 * Owns the player's gun: it instantiates the stored gun prefab, sweeps the weapon while a side
 * button is held, fires on release, and eases the weapon back to its rest rotation when idle.
 * Aiming and shooting both require isFiring to be false and isReloaded to be true. A shot clears
 * isReloaded for one FirePeriod and sets isFiring for a fraction of that time. A short-delayed
 * coroutine shows the gun's aim marker during aiming, and firing cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponControl : MonoBehaviour
{
    PlayerMain myMain;
    #region Parents
    public Transform WeaponParents;
    #endregion Parents

    [HideInInspector]public int GunId;
    [HideInInspector]public Gun myGun;
    private Quaternion StartWeaponPos;
    float LastFireTime;
    [HideInInspector]public bool isReloaded;
    [HideInInspector]public bool isReloading;
    [HideInInspector]public bool isFiring;
    float RotationDirection = 1;
    private void Awake()
    {
        myMain = GetComponent<PlayerMain>();
    }
    private void Start()
    {
        // The rest rotation is cached before any aiming, so Update can ease back to it.
        StartWeaponPos = WeaponParents.localRotation;
        GunId = CommonPlayerSettings.instance.GetPlayerGunId();
        SetGun(GunId);
        isReloaded = true;
        isReloading = false;
        isFiring = false;
    }
    public void SetGun(int gunId)
    {
        if(myGun)
        {
            Destroy(myGun.gameObject);
        }
        GunId = gunId;
        GameObject gunObj = Instantiate(CommonGun.instance.Guns[GunId].prfGun, WeaponParents);
        myGun = gunObj.GetComponent<Gun>();
        myGun.transform.localPosition = Vector3.zero;
        CommonPlayerSettings.instance.SetPlayerGunId(gunId);
    }

    private void Update()
    {
        if (GameStateManager.GAME_STATE == GameStateManager.GameState.GAME && myMain.isDead == false)
        {
            if (isFiring == false && GameMenuControl.instance.LEFT_PUSH == false && GameMenuControl.instance.RIGHT_PUSH == false)
            {
                // Each frame the rotation moves 10 × deltaTime of the way toward rest, which is
                // about a sixth of the remaining angle per frame at 60 fps, giving an eased
                // return.
                WeaponParents.localRotation = Quaternion.Lerp(WeaponParents.localRotation, StartWeaponPos, 10 * Time.deltaTime);
            }
        }
    }

    public void ShotTheGun()
    {
        // Each shot resets the sweep so that the next aim starts by rotating toward positive
        // angles.
        RotationDirection = 1;
        if (isFiring == false && isReloaded)
        {
            if (MainLevelManager.instance.ActiveLevelScript.LevelState == LevelController.eLevelState.ON_STAGE)
            {
                isReloaded = false;
                isFiring = true;
                StartCoroutine(IReload());
                StartCoroutine(IResetPosAfterFireFinished());
                Vector3 direction = (myGun.DirectionChecker.position - myGun.AmmoInstPos.position).normalized;
                AmmoCreator.instance.CreateBullet(myGun.AmmoInstPos.position, direction,
                CommonGun.instance.Guns[GunId], myGun, 65);
                LastFireTime = Time.time;
                // RotateWeapon starts the activation coroutine by name, which lets this name-based
                // StopCoroutine cancel it.
                StopCoroutine("IActivateDirectionChecker");
                myGun.DirectionChecker.gameObject.SetActive(false);
                myGun.ResetEnd();
            }
        }
    }
    IEnumerator IResetPosAfterFireFinished()
    {
        // isFiring lasts FirePeriod / 5 × BulletCount seconds; for example, a FirePeriod of 1 with
        // 3 bullets gives 0.6 s, while reloading lasts the full FirePeriod.
        float delayTime = CommonGun.instance.Guns[GunId].FirePeriod / 5 * CommonGun.instance.Guns[GunId].BulletCount;
        yield return new WaitForSeconds(delayTime);
        myMain.myWeaponControl.SetDefaultWeaponPos();
        isFiring = false;
        yield return null;
    }
     IEnumerator IReload()
    {
        isReloading = true;
        yield return new WaitForSeconds(CommonGun.instance.Guns[GunId].FirePeriod);
        isReloaded = true;
        isReloading = false;
        yield return null;
    }

    public void RotateWeapon()
    {
        if(isFiring == false && isReloaded)
        {
            if(myGun.DirectionChecker.gameObject.activeSelf == false)
            {
                StartCoroutine("IActivateDirectionChecker");
            }
            float angle = MathUtility.GetRealAngle(WeaponParents.localRotation.eulerAngles.z);
            // With the angle in the -180 to 180 range, the sweep stays between about 0 and 30
            // degrees at 25 degrees per second: past 30 it turns back, and once it dips below 0 it
            // turns toward positive angles again.
            if(Mathf.Abs(angle) > 30)
            {
                RotationDirection = -1;
            }
            else if(angle < 0)
            {
                RotationDirection = 1;
            }
            WeaponParents.Rotate(new Vector3(0,0, RotationDirection * Time.deltaTime * 25), Space.Self);
            LaserRaycast();
        }
    }
    public void LaserRaycast()
    {
        LayerMask CollisionLayer = LayerMask.GetMask("Enemy");
        Vector3 direction = (myGun.DirectionChecker.position - myGun.AmmoInstPos.position).normalized;
        // Casts 4 units from the muzzle toward the aim marker and hits only the Enemy layer; on a
        // hit, the gun's end is set from the distance between the hit point and the marker.
        RaycastHit2D hit = Physics2D.Raycast(myGun.AmmoInstPos.position, direction, 4,CollisionLayer);
        if (hit.collider != null)
        {
            myGun.SetEnd(Vector2.Distance(hit.point, myGun.DirectionChecker.position));
        }
    }
    IEnumerator IActivateDirectionChecker()
    {
        yield return new WaitForSeconds(.1f);
        myGun.DirectionChecker.gameObject.SetActive(true);
        yield return null;
    }
    /// <summary>
    /// Only cancels a pending marker activation; the return to the rest rotation is done by the
    /// blend in Update.
    /// </summary>
    public void SetDefaultWeaponPos()
    {
        StopCoroutine("IActivateDirectionChecker");
    }
}
