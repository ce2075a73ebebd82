/*
 * Runs a purchase screen whose look follows the player's saved armor flag: the buy button animates
 * while the flag is unset, and a purchased marker shows once it is set. The buy and redeem clicks
 * go to the in-app purchase handler. EnableHitmanAccess saves the flag, reapplies the current
 * outfit, grants 2500 gold, stores the ads-disabled preference, plays a sound and redraws the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitmanAccessMenu : MonoBehaviour
{
    public static HitmanAccessMenu instance;
    public GameObject objButton;
    public GameObject objBuyed;
    public Text txtPrice;

    private void Awake()
    {
        instance = GetComponent<HitmanAccessMenu>();
    }

    void Start()
    {
        Refresh();
    }

    public void RefreshPrice(string price)
    {
        txtPrice.text = "BUY  FOR " + price;
    }

    private void Refresh()
    {
        // The saved flag is read on Start and again after EnableHitmanAccess, and these are the
        // only calls to Refresh.
        if (CommonPlayerSettings.instance.GetPlayerArmorState())
        {
            objButton.GetComponent<Animator>().enabled = false;
            objBuyed.SetActive(true);
        }
        else
        {
            objButton.GetComponent<Animator>().enabled = true;
            objBuyed.SetActive(false);
        }
    }

    public void OnClick_Buy()
    {
        InAppPurchase.instance.RequestPayment();
    }

    public void OnClick_Redeem()
    {
        InAppPurchase.instance.RestorePayments();
    }

    public void EnableHitmanAccess()
    {
        CommonPlayerSettings.instance.SetPlayerArmorState(1);
        // Reapplies the player's saved outfit id to the active player after the armor flag is
        // saved.
        PlayerCreator.ActivePlayerMain.myOutfit.SetOutfit(CommonPlayerSettings.instance.GetPlayerOutfitId());

        InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.HitmanBuyedSound, 1f);
        PointController.instance.SetGold(PointController.instance.Gold + 2500);

        PlayerPrefs.SetInt(AdvertisingManager.DISABLED_ALL_ADS, 1);

        Refresh();
    }

}
