/*
 * Singleton wrapper over PlayerPrefs for the selected gun index, the selected outfit index and an
 * armor flag, all stored as ints.
 */
using UnityEngine;

public class CommonPlayerSettings : MonoBehaviour {
    public static CommonPlayerSettings instance;
    private static string SELECTED_GUN = "SELECTED_GUN";
    private static string PREF_PLAYER_OUTFIT = "PREF_PLAYER_OUTFIT";
    private static string PLAYER_ARMOR = "PLAYER_ARMOR";
    // Use this for initialization
    void Awake()
    {
        instance = GetComponent<CommonPlayerSettings>();
    }

    public int GetPlayerGunId()
    {
        // Returns 0 when nothing has been saved, so the first list entry is the default.
        return PlayerPrefs.GetInt(SELECTED_GUN, 0);
    }
    public void SetPlayerGunId(int id)
    {
        PlayerPrefs.SetInt(SELECTED_GUN, id);
    }
    public int GetPlayerOutfitId()
    {
        return PlayerPrefs.GetInt(PREF_PLAYER_OUTFIT, 0);
    }
    public void SetPlayerOutfitId(int id)
    {
        PlayerPrefs.SetInt(PREF_PLAYER_OUTFIT, id);
    }

    public bool GetPlayerArmorState()
    {
        // Only a stored 1 reads as true; 0, unset or any other number reads false.
        return (PlayerPrefs.GetInt(PLAYER_ARMOR, 0) == 1) ? true : false;
    }
    public void SetPlayerArmorState(int state)
    {
        PlayerPrefs.SetInt(PLAYER_ARMOR, state);
    }
}
