/*
 * Tints an enemy's body and head with random colours from the active act's palettes, and varies
 * body width by up to 20 percent.
 */
using UnityEngine;

public class EnemyCustomizer : MonoBehaviour
{
    public SpriteRenderer Body, Head;

	private void Start ()
    {
        // Both palettes must be non-empty; the integer Random.Range excludes its maximum, so any
        // drawn index is valid.
        Body.color = MainLevelManager.instance.ActiveActScript.ColorBodyPalette[UnityEngine.Random.Range(0, MainLevelManager.instance.ActiveActScript.ColorBodyPalette.Count)];
        Head.color = MainLevelManager.instance.ActiveActScript.ColorHeadPalette[UnityEngine.Random.Range(0, MainLevelManager.instance.ActiveActScript.ColorHeadPalette.Count)];

        var scale = Body.transform.localScale;
        var delta = scale.x * 0.2f;
        scale.x += UnityEngine.Random.Range(-delta, delta);
        Body.transform.localScale = scale;
    }
}
