/*
 * An immutable record of the collider that was hit and whether it counts as a head or a body hit.
 */
using UnityEngine;

public class HitData
{
    //----fields--------

    public readonly eType Type;
    public readonly Collider2D Collider;

    //----public--------

    public HitData(Collider2D collider, eType type)
    {
        Collider = collider;
        Type = type;
    }

    //--------enums---------

    public enum eType
    {
        HEAD,
        BODY
    }
}
