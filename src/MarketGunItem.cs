/*
 * One gun slot in the market grid, bound to a GunItem and the index of its page. Refresh shows the
 * level and picks one of three looks: locked, unlocked, or unlocked and equipped. The info marker
 * shows only on the equipped gun. Clicks are passed to MarketGunMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketGunItem : MonoBehaviour
{
    public Image imgIcon;
    public Text txtName;
    public Text txtLevel;
    public GameObject objUnbuyed;
    public GameObject objSelected;
    public GameObject objInfo;

    [HideInInspector]
    public GunItem myGunItem;
    public int myPageId;

    void Start()
    {
        
    }

    public void Initialize(GunItem gun,int pageId)
    {
        myGunItem = gun;
        myPageId = pageId;

        imgIcon.sprite = myGunItem.Icon;
        txtName.text = gun.Name;

        Refresh();
    }

    public void Refresh()
    {
        txtLevel.text = "LEVEL " + (myGunItem.GetLevel() + 1).ToString();

        if (myGunItem.isUnlocked())
        {
            // The slot counts as equipped when the gun that CommonGun holds at the player's saved
            // gun id is this same GunItem.
            if (CommonGun.instance.Guns[CommonPlayerSettings.instance.GetPlayerGunId()] == myGunItem)
            {
                SetSelected(true);
            }
            else
            {
                SetSelected(false);
            }
        }
        else
        {
            SetUnbuyed();
        }
    }

    public void SetUnbuyed()
    {
        objUnbuyed.SetActive(true);
        objSelected.SetActive(false);
        objInfo.SetActive(false);
    }

    public void SetSelected(bool isSelected)
    {
        objUnbuyed.SetActive(false);
        if (isSelected)
        {
            objSelected.SetActive(true);
            objInfo.SetActive(true);
        }
        else
        {
            objSelected.SetActive(false);
            objInfo.SetActive(false);
        }
    }

    public void OnClick()
    {
        // The selected marker also decides whether the info panel opens: clicking the gun that is
        // already equipped opens it, while clicking any other gun only equips it.
        bool isInfoActive = objSelected.activeSelf;
        MarketGunMenu.instance.OnClick_Item(this.GetComponent<MarketGunItem>(),myPageId,isInfoActive);
    }
}
