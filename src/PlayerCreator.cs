using UnityEngine;

/// <summary>
/// Creates the player from its prefab at this object's position, and hands it to the camera.
/// </summary>
public class PlayerCreator : MonoBehaviour
{
    public static PlayerCreator instance;
    public static PlayerMain ActivePlayerMain;
    public GameObject prfPlayer;

    private void Awake()
    {
        instance = GetComponent<PlayerCreator>();
    }

    void Start()
    {
        CreatePlayer();
    }

    /// <summary>
    /// Replaces the player with a fresh one, so a new game starts with nothing left of the last.
    /// </summary>
    public void Reset()
    {
        if (ActivePlayerMain)
        {
            Destroy(ActivePlayerMain.gameObject);
        }
        CreatePlayer();
    }

    private void CreatePlayer()
    {
        GameObject obj = Instantiate(prfPlayer, transform.position, Quaternion.identity);
        ActivePlayerMain = obj.GetComponent<PlayerMain>();
        CameraFollow.instance.SetPlayerTransform(obj.transform);
    }
}
