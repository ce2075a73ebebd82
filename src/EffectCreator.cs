/*
 * Every effect is cloned from its prefab by CreateEffect and kept in CreatedEffects, so Reset can
 * destroy any still present; some creators then adjust the clone, flipping it or writing the
 * damage number, and all but the coin get a one-second timed Destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the hit, dust, damage and coin effects; the effects go away by themselves shortly after.
/// </summary>
public class EffectCreator : MonoBehaviour
{
    public static EffectCreator instance;
    public GameObject prfBodyArmorHit, prfWalkFast, prfHitBoss, prfBossDamage, prfCoin, prfDie_1;
    private List<GameObject> CreatedEffects = new List<GameObject>();

    private void Awake()
    {
        instance = GetComponent<EffectCreator>();
    }

    private GameObject CreateEffect(GameObject prefab, Vector3 position, float lifeTime)
    {
        // Entries already destroyed compare equal to null and are pruned before each add, so the
        // list holds only live effects.
        CreatedEffects.RemoveAll(effect => effect == null);
        GameObject obj = Instantiate(prefab, position, Quaternion.identity);
        CreatedEffects.Add(obj);
        // A lifeTime of zero or less skips the timed Destroy.
        if (lifeTime > 0)
        {
            Destroy(obj, lifeTime);
        }
        return obj;
    }

    public void CreateBodyArmorHit(Vector3 position)
    {
        CreateEffect(prfBodyArmorHit, position, 1f);
    }

    /// <summary>
    /// The dust faces the side the enemy landed on.
    /// </summary>
    public void CreateWalkFast(Vector3 position, float x)
    {
        GameObject obj = CreateEffect(prfWalkFast, position, 1f);
        Vector3 scale = obj.transform.localScale;
        // Keeps the size and takes only the sign of x, so scale.x 2 with x of -0.3 gives -2.
        scale.x = Mathf.Sign(x) * Mathf.Abs(scale.x);
        obj.transform.localScale = scale;
    }

    public void CreateHitBoss(Vector3 position)
    {
        CreateEffect(prfHitBoss, position, 1f);
    }

    public void CreateBossDamage(Vector3 position, int damage)
    {
        GameObject obj = CreateEffect(prfBossDamage, position, 1f);
        obj.GetComponentInChildren<Text>().text = damage.ToString();
    }

    /// <summary>
    /// The coin flies to the player and removes itself there.
    /// </summary>
    public void CreateCoin(Vector3 position)
    {
        CreateEffect(prfCoin, position, 0f);
    }

    public void CreateDie_1(Vector3 position)
    {
        CreateEffect(prfDie_1, position, 1f);
    }

    public void Reset()
    {
        for (int i = 0; i < CreatedEffects.Count; i++)
        {
            // Effects that timed out are skipped here.
            if (CreatedEffects[i])
            {
                Destroy(CreatedEffects[i]);
            }
        }
        CreatedEffects.Clear();
    }
}
