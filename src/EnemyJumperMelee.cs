/*
 * A melee enemy that enters by falling in with a spin toward a point StopDistanceToPlayer from the
 * player, on the side it approaches from. Update skips the normal walk and melee logic until the
 * entry coroutine sets StartNormalWalking.
 */
using System.Collections;
using UnityEngine;

public class EnemyJumperMelee : EnemyMelee
{
    public float StopDistanceToPlayer = 3.0f;
    protected bool StartNormalWalking = false;
    protected Vector3 StartPosition;

    protected override void Start()
    {
        base.Start();
        StartPosition = myTransform.position;
        myTransform.position = myTransform.position + new Vector3(0, 1.5f, 0);
        SetWalkAnim(true);
        StartCoroutine("IStartRotateAnim");
    }

    private IEnumerator IStartRotateAnim()
    {
        float totalRotation = 0;
        float offset = -Mathf.Sign(myTransform.localScale.x);
        Vector3 targetPosition = PlayerCreator.ActivePlayerMain.transform.position + new Vector3(offset * StopDistanceToPlayer, 0, 0);
        float arriveSec = 0.5f;
        var directionVec = (targetPosition - myTransform.position).normalized;
        // directionVec has unit length, so speed is the distance divided by 0.5 and the trip takes
        // 0.5 s. A 5 unit gap gives 10 units per second, while the spin runs at 720 degrees per
        // second.
        float startSpeed = Vector2.Distance(targetPosition, myTransform.position) / (directionVec.magnitude * arriveSec);
        float rotationSpeed = 360 / arriveSec;

        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.BossSpin);
        
        while (totalRotation < 360 || myTransform.position.y > targetPosition.y)
        {
            if (myTransform.position.y > targetPosition.y)
            {
                myTransform.position += directionVec * Time.deltaTime * startSpeed;
            }
            if (totalRotation < 360)
            {
                float rotateSpeed = Time.deltaTime * rotationSpeed;
                totalRotation += rotateSpeed;
                myTransform.Rotate(0, 0, rotateSpeed);
            }
            
            yield return null;
        }

        myTransform.rotation = Quaternion.identity;
        // The spin is not trimmed to 360 degrees, so rotation is reset here. Height is set to the
        // y before the 1.5 unit raise, not to the target's y.
        myTransform.position = new Vector3(myTransform.position.x, StartPosition.y, myTransform.position.z);
        StartNormalWalking = true;

        yield return null;
    }

    protected override void Update()
    {
        if (!StartNormalWalking)
        {
            return;
        }

        base.Update();
    }
}
