/*
 * Scene singleton reached through instance, which Awake assigns from the object itself.
 */
using UnityEngine;

public class CommonEnvObjects : MonoBehaviour
{
    public static CommonEnvObjects instance;
    // Use this for initialization
    void Awake()
    {
        instance = GetComponent<CommonEnvObjects>();
    }

    public void GetRandomEnv()
    {
    }
}
