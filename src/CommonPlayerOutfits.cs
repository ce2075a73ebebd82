/*
 * Outfit entries that wrap a prefab and keep their unlock state in PlayerPrefs keyed by the
 * prefab's name. A singleton holds the list. Sprites are read from the Outfit component on the
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OutfitItem
{
    public GameObject Prefab;
    public bool isDefault = false;
    public bool isUnlocked()
    {
        // Default outfits are always unlocked; two prefabs with the same name would share one
        // flag.
        return isDefault || PlayerPrefs.GetInt("OUTFIT_" + Prefab.name + "IS_UNLOCKED", 0) == 1;
    }
    public void Unlock()
    {
        PlayerPrefs.SetInt("OUTFIT_" + Prefab.name + "IS_UNLOCKED", 1);
    }
    public Sprite GetBodySprite()
    {
        return Prefab.GetComponent<Outfit>().GetBodySprite();
    }
    public Sprite GetHeadSprite()
    {
        return Prefab.GetComponent<Outfit>().GetHeadSprite();
    }
}
/// <summary>
/// Scene singleton holding the outfit list, assigned in Awake.
/// </summary>
public class CommonPlayerOutfits : MonoBehaviour {

    public List<OutfitItem> Outfits = new List<OutfitItem>();
	
    public static CommonPlayerOutfits instance;
	// Use this for initialization
	void Awake () {
        instance = GetComponent<CommonPlayerOutfits>();
	}
	
}
