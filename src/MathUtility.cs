/*
 * Maps an angle in degrees above 180 to its negative equivalent, so 350 becomes -10.
 */
using UnityEngine;

public class MathUtility : MonoBehaviour
{
    public static float GetRealAngle(float val)
    {
        float res = 0;
        if(val <= 180)
        {
            res = val;
        }
        else
        {
            res = val - 360;
        }
        return res;
    }
}
