using UnityEngine;

/// <summary>
/// Sits beside the boss's EnemyBossMissile; its name and sprites show in the banner and the dead
/// list.
/// </summary>
public class Boss : MonoBehaviour
{
    public string Name;
    public SpriteRenderer Head;
    public SpriteRenderer Body;

    public Sprite GetHeadSprite()
    {
        return Head.sprite;
    }

    public Sprite GetBodySprite()
    {
        return Body.sprite;
    }
}
