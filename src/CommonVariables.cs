/*
 * Static difficulty values derived from the last level reached, reset on Start and raised for the
 * boss phase.
 */
using UnityEngine;

public class CommonVariables : MonoBehaviour {

    public static float EnemyMeleeMovementSpeed;
    public static float FireDelayAfterStop;
    public static string[] EnemyAnimWalkingKeys = { "Walking_1" , "Walking_2" };
    public static string[] EnemyMeleeKeys = { "Melee_1" };

    // Use this for initialization
    void Start () {
        Reset();
    }

    public static void Reset()
    {
        float Level = MainLevelManager.instance.GetLastLevel();

        // Level 30 gives 1.5 + 0.3 = 1.8; the bonus caps at 0.66, so the speed peaks at 2.16 from
        // level 66.
        EnemyMeleeMovementSpeed = 1.5f + Mathf.Clamp(Level*0.01f,0,0.66f);
        // Level 30 gives 1.3 - 0.15 = 1.15; the floor of 1.0 is reached at level 60.
        FireDelayAfterStop = 1.3f - Mathf.Clamp(Level*0.005f, 0, 0.3f);
    }
    public static void SetBossComing()
    {
        float Level = MainLevelManager.instance.GetLastLevel();

        EnemyMeleeMovementSpeed = 1.5f + Mathf.Clamp(Level * 0.01f, 0, 0.66f);
        // Level 30 gives 1.8 × 1.25 = 2.25, capped at 2.75; FireDelayAfterStop is left as it is.
        EnemyMeleeMovementSpeed = Mathf.Clamp(EnemyMeleeMovementSpeed * 1.25f, 0, 2.75f);
    }
}
