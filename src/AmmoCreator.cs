using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires a gun's burst: BulletCount bullets of its ammo, PeriodOfFireTime apart, each turned by a
/// random angle within the gun's DistortionAngle.
/// </summary>
public class AmmoCreator : MonoBehaviour
{
    public static AmmoCreator instance;
    private List<GameObject> CreatedBullets = new List<GameObject>();

    private void Awake()
    {
        instance = GetComponent<AmmoCreator>();
    }

    public void CreateBullet(Vector3 position, Vector3 direction, GunItem gun, Gun gunScript, float speed)
    {
        StartCoroutine(IFire(position, direction, gun, gunScript, speed));
    }

    private IEnumerator IFire(Vector3 position, Vector3 direction, GunItem gun, Gun gunScript, float speed)
    {
        // Only the player's shots shake the camera.
        bool isPlayerGun = gunScript.GetComponentInParent<PlayerMain>() != null;
        for (int i = 0; i < gun.BulletCount; i++)
        {
            // The shooter may be gone before the burst ends.
            if (!gunScript)
            {
                yield break;
            }
            Vector3 shotDirection = Quaternion.Euler(0, 0, Random.Range(-gun.DistortionAngle, gun.DistortionAngle)) * direction;
            float angle = Mathf.Atan2(shotDirection.y, shotDirection.x) * Mathf.Rad2Deg;
            GameObject bullet = Instantiate(gun.prfAmmo, position, Quaternion.Euler(0, 0, angle));
            bullet.SendMessage("SetDamage", gun.Damage);
            bullet.GetComponent<Rigidbody2D>().velocity = shotDirection * speed;
            CreatedBullets.RemoveAll(flying => flying == null);
            CreatedBullets.Add(bullet);

            InGameAudioControl.instance.PlayAudio(gun.SoundEffectId, 0f);
            gunScript.Recoil();
            gunScript.GunShot.Play();
            if (isPlayerGun)
            {
                CameraFollow.instance.StartShake();
            }
            yield return new WaitForSeconds(gun.PeriodOfFireTime);
        }
    }

    /// <summary>
    /// Stops every burst and removes the bullets still flying.
    /// </summary>
    public void ResetForStageChange()
    {
        StopAllCoroutines();
        for (int i = 0; i < CreatedBullets.Count; i++)
        {
            if (CreatedBullets[i])
            {
                Destroy(CreatedBullets[i]);
            }
        }
        CreatedBullets.Clear();
    }

    public void Reset()
    {
        ResetForStageChange();
    }
}
