using UnityEngine;

public class ScreenNeverSleep : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
