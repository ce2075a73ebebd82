/*
 * Breakable armor piece whose hit counter drops with each hit and, at zero, falls off with a
 * random push and spin and is destroyed. HitArmor is the damage path and plays a sound and a hit
 * effect. BreakArmor detaches the piece at once, with no push or sound. Both need Start to have
 * cached the Rigidbody2D first.
 */
using UnityEngine;
using System;

public class BaseArmor : MonoBehaviour
{

    private Rigidbody2D myRigidbody;
    public enum eType
    {
        HEAD,
        BODY
    }
    public eType Type;
    public int HitCount;
    // Use this for initialization
    protected virtual void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Returns true only on the hit that breaks the armor. For example, HitCount 3 with damage 1
    /// reads false, false, then true on the third hit.
    /// </summary>
    public bool HitArmor(int damage, float torqueDirection = 0.0f)
    {
        EffectCreator.instance.CreateBodyArmorHit(transform.position);
        HitCount -= damage;
        if (HitCount <= 0)
        {
            myRigidbody.isKinematic = false;
            // Mathf.Sign returns 1 for zero, so a torqueDirection of 0 still pushes the piece left
            // (negative x), but with no spin.
            myRigidbody.AddForce(new Vector2(Mathf.Sign(torqueDirection) * -UnityEngine.Random.Range(17.5f, 27.5f), 0));
            myRigidbody.AddForce(new Vector2(0, UnityEngine.Random.Range(25f, 35f)));

            myRigidbody.AddTorque(torqueDirection * 500);
            // The piece stays visible for two seconds after breaking while physics drops it.
            GameObject.Destroy(gameObject, 2f);
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.ArmorBreak, 0f);
            return true;
        }
        else
        {
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.ArmorHit, 0f);
            return false;
        }
    }
    /// <summary>
    /// Breaks the armor whatever HitCount is, with spin only.
    /// </summary>
    public void BreakArmor(float torqueDirection = 0.0f)
    {
        myRigidbody.isKinematic = false;
        myRigidbody.AddTorque(torqueDirection * 500);
        GameObject.Destroy(gameObject, 2f);
    }
}
