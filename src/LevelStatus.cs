/*
 * Marks a level's status by showing the front image with Activate and hiding it with Deactivate.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStatus : MonoBehaviour
{
    public Image imgFront;

    public void Activate()
    {
        imgFront.gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        imgFront.gameObject.SetActive(false);
    }
}
