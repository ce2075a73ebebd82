using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the enemies of the waves and keeps them, so a reset can remove those still there.
/// </summary>
public class EnemyCreator : MonoBehaviour
{
    public static EnemyCreator instance;
    private List<GameObject> CreatedEnemies = new List<GameObject>();

    private void Awake()
    {
        instance = GetComponent<EnemyCreator>();
    }

    public GameObject CreateEnemy(GameObject prefab, Vector3 position)
    {
        GameObject obj = Instantiate(prefab, position, Quaternion.identity);
        CreatedEnemies.Add(obj);
        return obj;
    }

    public void Reset()
    {
        for (int i = 0; i < CreatedEnemies.Count; i++)
        {
            if (CreatedEnemies[i])
            {
                Destroy(CreatedEnemies[i]);
            }
        }
        CreatedEnemies.Clear();
    }
}
