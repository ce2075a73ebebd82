/*
 * Projectile holding a damage value that destroys itself once its x position leaves the range -3.6
 * to 3.6.
 */
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
    private Transform myTransform;
    public int Damage = 1;
    public SpriteRenderer renderer;

    private void SetDamage(int damage)
    {
        // myTransform is assigned only here and Update reads it, so SetDamage must run before the
        // first Update.
        myTransform = transform;
        this.Damage = damage;
    }

    private void Update()
    {
        if (Mathf.Abs(myTransform.position.x) > 3.6f)
        {
            Object.Destroy(gameObject);
        }
    }

}
