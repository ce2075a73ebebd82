/*
 * Detail panel for one market gun. Initialize copies the gun's stats and level into the labels
 * and, below the top level, sets up the upgrade button. The upgrade type listed for the current
 * level decides which icon shows and the price, which is a fraction of the price of the gun's
 * page. OnClick_Upgrade reads that price back from the label, spends the gold, raises the gun's
 * level, refreshes the list slot and rebuilds the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketGunInfo : MonoBehaviour
{
    public Text txtName;
    public Image imgIcon;
    public Text txtDamage;
    public Text txtBulletCount;
    public Text txtReloadSec;
    public Text txtAccuracy;
    public Text txtLevel;
    public Text txtPrice;

    public Button objUpgradeButton;
    public GameObject objBulletByOne;
    public GameObject objDamageByOne;
    public GameObject objReloadSpeed10Percent;

    public GameObject objUpgradeButtonFront;

    private MarketGunItem MyGunItem;

    void Start()
    {

    }

    public void Initialize(MarketGunItem gunItem)
    {
        MyGunItem = gunItem;

        txtName.text = gunItem.myGunItem.Name;
        imgIcon.sprite = gunItem.myGunItem.Icon;

        txtDamage.text = gunItem.myGunItem.Damage.ToString();
        txtBulletCount.text = gunItem.myGunItem.BulletCount.ToString();
        txtReloadSec.text = gunItem.myGunItem.FirePeriod.ToString("0.00");
        // Accuracy is shown as the inverse of the distortion angle, so an angle of 0.5 reads 2.0
        // and an angle of 4 reads 0.3.
        txtAccuracy.text = (1f / gunItem.myGunItem.DistortionAngle).ToString("0.0");


        int level = gunItem.myGunItem.GetLevel();
        // Levels are stored from zero and shown from one, so level 0 reads LEVEL 1.
        txtLevel.text = "LEVEL " + (level + 1).ToString();

        // GunUpgrades has no entry past the last level, so the top level has no upgrade to offer.
        if (level < GunItem.MAX_LEVEL)
        {
            objUpgradeButton.gameObject.SetActive(true);
            CustimizeUpgradeButton();
        }
        else
        {
            objUpgradeButton.gameObject.SetActive(false);
        }
    }

    private void CustimizeUpgradeButton()
    {
        int level = MyGunItem.myGunItem.GetLevel();
        // The upgrade offered is the entry of GunUpgrades at the current level index.
        GunItem.GunUpgrade upgradeType = MyGunItem.myGunItem.GunUpgrades[level];

        objBulletByOne.SetActive(false);
        objDamageByOne.SetActive(false);
        objReloadSpeed10Percent.SetActive(false);

        if (upgradeType == GunItem.GunUpgrade.INCREASE_RELOAD_10_PERCENT)
        {
            // Each price is derived from the page price and truncated: a quarter for reload speed,
            // a half for damage and the full price for an extra bullet. With a page price of 1000,
            // these are 250, 500 and 1000.
            txtPrice.text = ((int)(MarketGunMenu.instance.GetPriceOfItem(MyGunItem)/4f)).ToString();
            objReloadSpeed10Percent.SetActive(true);
        }
        else if (upgradeType == GunItem.GunUpgrade.EXTRA_ONE_DAMAGE)
        {
            txtPrice.text = ((int)(MarketGunMenu.instance.GetPriceOfItem(MyGunItem) / 2f)).ToString();
            objDamageByOne.SetActive(true);
        }
        else if (upgradeType == GunItem.GunUpgrade.EXTRA_ONE_BULLET)
        {
            txtPrice.text = ((int)(MarketGunMenu.instance.GetPriceOfItem(MyGunItem) / 1f)).ToString();
            objBulletByOne.SetActive(true);
        }

        // The price is parsed back from the label, and the blocking overlay shows when the
        // player's gold is below it. If no upgrade type matched, the label keeps its earlier text
        // and that value is used.
        int myPrice = int.Parse(txtPrice.text);
        if (PointController.instance.Gold >= myPrice)
        {
            objUpgradeButtonFront.SetActive(false);
        }
        else
        {
            objUpgradeButtonFront.SetActive(true);
        }
    }

    public void OnClick_Upgrade()
    {
        // The cost is the label text set by CustimizeUpgradeButton, so Initialize must have run
        // for this gun first.
        int myPrice = int.Parse(txtPrice.text);
        if (PointController.instance.Gold >= myPrice)
        {
            int newGold = PointController.instance.Gold - myPrice;
            PointController.instance.SetGold(newGold);
            // After the level rises, the list slot updates its level text and Initialize runs
            // again. It shows the new stats and the next upgrade, or it hides the button once
            // MAX_LEVEL is reached.
            MyGunItem.myGunItem.IncreaseLevel();
            MyGunItem.Refresh();
            Initialize(MyGunItem);
        }
    }

    public void OnClick_Exit()
    {
        this.gameObject.SetActive(false);
    }

}
