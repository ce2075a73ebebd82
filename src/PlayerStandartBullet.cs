using UnityEngine;

/// <summary>
/// All behaviour comes from BaseBullet; this type adds no members.
/// </summary>
public class PlayerStandartBullet : BaseBullet
{
    // Use this for initialization
    void Start()
    {

    }
}
