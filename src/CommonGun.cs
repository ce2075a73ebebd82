/*
 * Gun definitions whose unlock flag and upgrade level persist in PlayerPrefs keyed by Name, plus a
 * singleton holding the player and enemy gun lists. Awake initializes each player gun: it records
 * the inspector stats as base values, then reapplies upgrades for the saved level. Levels stack:
 * level 1 cuts FirePeriod by 10%, level 2 adds one damage and level 3 adds one bullet.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class GunItem
{
    public static int MAX_LEVEL = 3;
    public enum GunUpgrade
    {
        INCREASE_RELOAD_10_PERCENT, 
        EXTRA_ONE_DAMAGE, 
        EXTRA_ONE_BULLET
    }
    public enum eSetId
    {
        SET_1
    }
    public string Name;
    public GameObject prfGun;
    public GameObject prfAmmo;
    public int Damage;
    public int BulletCount;
    public float FirePeriod;
    private int StartDamage;
    private int StartBulletCount;
    private float StartFirePeriod;
    public AudioClip SoundEffectId;
    public Sprite Icon;
    public bool isDefault;
    public float DistortionAngle = 4;
    public int MagazineAmmoCount = 10;
    public float PeriodOfFireTime = 0.06f;
    public GunUpgrade[] GunUpgrades = new GunUpgrade[3];
    public eSetId SetId;

    public bool isUnlocked()
    {
        // Default guns count as unlocked whatever the saved flag says.
        return isDefault || PlayerPrefs.GetInt("GUN_" + Name + "IS_UNLOCKED", 0) == 1;
    }
    public void Unlock()
    {
        PlayerPrefs.SetInt("GUN_" + Name + "IS_UNLOCKED", 1);
    }

    public void Initialize()
    {
        // For SET_1 this overwrites any upgrade order set in the inspector.
        if(SetId == eSetId.SET_1)
        {
            GunUpgrades[0] = GunUpgrade.INCREASE_RELOAD_10_PERCENT;
            GunUpgrades[1] = GunUpgrade.EXTRA_ONE_DAMAGE;
            GunUpgrades[2] = GunUpgrade.EXTRA_ONE_BULLET;
        }

        // Base stats are recorded here so Refresh doesn't compound; a second Initialize would
        // record upgraded values as the base.
        StartDamage = Damage;
        StartBulletCount = BulletCount;
        StartFirePeriod = FirePeriod;
        Refresh();
    }

    /// <summary>
    /// For example, at level 2 with FirePeriod 0.5 and Damage 2, this gives 0.45 and 3, and
    /// BulletCount is left as it is.
    /// </summary>
    public void Refresh()
    {
        int level = GetLevel();
        if(level > 0)
        {
            FirePeriod = StartFirePeriod * 0.9f;
            if(level > 1)
            {
                Damage = StartDamage + 1;
                if (level > 2)
                {
                    BulletCount = StartBulletCount + 1;
                }
            }
        }
    }
    public void IncreaseLevel()
    {
        int level = GetLevel();
        if (level < MAX_LEVEL)
        {
            // Stops at MAX_LEVEL; at the cap the call only refreshes the stats.
            PlayerPrefs.SetInt(Name + "_GUN_LEVEL", GetLevel() + 1);
        }
        Refresh();
    }

    public int GetLevel()
    {
        return PlayerPrefs.GetInt(Name + "_GUN_LEVEL", 0);
    }
}

public class CommonGun : MonoBehaviour {
    public static CommonGun instance;
    
	public List<GunItem> Guns = new List<GunItem>();
	/// <summary>
	/// Only Guns are initialized in Awake; these entries keep their inspector stats.
	/// </summary>
	public List<GunItem> EnemyGuns = new List<GunItem>();
    public GameObject prfLaser;

    public GameObject prfShell;
	// Use this for initialization
	void Awake () {
		instance = GetComponent<CommonGun> ();
        for (int i = 0; i < Guns.Count; i++)
        {
            Guns[i].Initialize();
        }
    }
    
    // Use this for initialization
    void Start () {
	
	}
}
