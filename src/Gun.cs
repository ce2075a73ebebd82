/*
 * A gun that spawns a hidden laser child just ahead of the muzzle; the line from muzzle to laser
 * gives the firing direction. The gun also changes the laser's length and plays a short recoil
 * slide.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour
{
    public Transform AmmoInstPos;
    [HideInInspector]
    public Transform DirectionChecker;
    [HideInInspector]
    public LineRenderer Laser;
    public GameObject prfAmmo;
    public ParticleSystem GunShot;
    private Transform myTransform;
    private float StartX;
    Vector3 StartEndPos;

    private void Start()
    {
        myTransform = transform;
        StartX = myTransform.localPosition.x;
        DirectionChecker = Instantiate(CommonGun.instance.prfLaser, Vector3.zero, Quaternion.identity, transform).transform;
        Laser = DirectionChecker.GetComponentInChildren<LineRenderer>();
        // Placed 0.1 units along local x from AmmoInstPos, so muzzle-to-checker is the barrel
        // direction. Start must run before DirectionChecker or Laser is read.
        DirectionChecker.localPosition = AmmoInstPos.localPosition + new Vector3(0.1f, 0, 0);
        DirectionChecker.gameObject.SetActive(false);
        // Saved so ResetEnd can restore the laser's original end point after SetEnd changes it.
        StartEndPos = Laser.GetPosition(1);
    }

    public void Recoil()
    {
        StopCoroutine("IRecoil");
        StartCoroutine("IRecoil");
    }

    public void SetEnd(float distance)
    {
        Laser.SetPosition(1, new Vector3(distance, 0.0f, 0.0f));
    }

    public void ResetEnd()
    {
        Laser.SetPosition(1, StartEndPos);
    }

    private IEnumerator IRecoil()
    {
        float speed = 3;
        // Slides back 0.1 units at 3 units per second, about 0.033 s, then forward until it
        // reaches StartX again.
        while(myTransform.localPosition.x > StartX - 0.1f)
        {
            myTransform.localPosition += new Vector3(-1 * Time.deltaTime * speed, 0, 0);
            yield return null;
        }

        while (myTransform.localPosition.x < StartX)
        {
            myTransform.localPosition += new Vector3(Time.deltaTime * speed, 0, 0);
            yield return null;
        }
        yield return null;
    }
}
