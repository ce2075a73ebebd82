/*
 * Looks up the "body" and "head" parts of an outfit among this object's direct children and
 * returns either the part's SpriteRenderer or the sprite it shows. Each lookup returns the first
 * child whose name matches, and null when no child matches; deeper descendants are not searched.
 */
using UnityEngine;

public class Outfit : MonoBehaviour
{
    public Sprite GetBodySprite()
    {
        Transform objTransform = transform;
        for (int i = 0; i < objTransform.childCount; i++)
        {
            if (objTransform.GetChild(i).name == "body")
            {
                // The matched child must carry a SpriteRenderer, since its sprite is read
                // directly.
                return objTransform.GetChild(i).GetComponent<SpriteRenderer>().sprite;
            }
        }
        return null;
    }
    public SpriteRenderer GetBodySpriteRenderer()
    {
        Transform objTransform = transform;
        for (int i = 0; i < objTransform.childCount; i++)
        {
            if (objTransform.GetChild(i).name == "body")
            {
                return objTransform.GetChild(i).GetComponent<SpriteRenderer>();
            }
        }
        return null;
    }

    public Sprite GetHeadSprite()
    {
        Transform objTransform = transform;
        for (int i = 0; i < objTransform.childCount; i++)
        {
            if (objTransform.GetChild(i).name == "head")
            {
                return objTransform.GetChild(i).GetComponent<SpriteRenderer>().sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// The player's outfit controller uses this renderer's transform as the world position for
    /// placing the helmet over the head.
    /// </summary>
    public SpriteRenderer GetHeadSpriteRenderer()
    {
        Transform objTransform = transform;
        for (int i = 0; i < objTransform.childCount; i++)
        {
            if (objTransform.GetChild(i).name == "head")
            {
                return objTransform.GetChild(i).GetComponent<SpriteRenderer>();
            }
        }
        return null;
    }
}
