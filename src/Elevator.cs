using UnityEngine;

/// <summary>
/// The stage's elevator; its light is on while the stage is active.
/// </summary>
public class Elevator : MonoBehaviour
{
    public GameObject objLight;

    public void SetLight(bool state)
    {
        objLight.SetActive(state);
    }
}
