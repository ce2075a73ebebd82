/*
 * One outfit slot in the market, bound to an OutfitItem whose head and body sprites it shows.
 * Refresh shows the locked look, or, for an unlocked outfit, shows the selected marker only when
 * it is the player's saved outfit. A click passes this slot to MarketOutfitMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketOutfitItem : MonoBehaviour
{
    public Image imgIcon;
    public Image imgHead;
    public Image imgBody;
    [HideInInspector]
    public OutfitItem myOutfitItem;
    public GameObject objUnbuyed;
    public GameObject objSelected;

    void Start()
    {
        
    }

    public void Initialize(OutfitItem outfit, int pageId)
    {
        myOutfitItem = outfit;

        imgHead.sprite = outfit.GetHeadSprite();
        imgBody.sprite = outfit.GetBodySprite();

        Refresh();
    }

    public void Refresh()
    {
        if (myOutfitItem.isUnlocked())
        {
            // The match is by reference, against the outfit that CommonPlayerOutfits holds at the
            // player's saved outfit id.
            if (CommonPlayerOutfits.instance.Outfits[CommonPlayerSettings.instance.GetPlayerOutfitId()] == myOutfitItem)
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
    }

    public void SetSelected(bool isSelected)
    {
        objUnbuyed.SetActive(false);
        if (isSelected)
        {
            objSelected.SetActive(true);
        }
        else
        {
            objSelected.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Hands this slot to the outfit menu, which decides what the click does.
        MarketOutfitMenu.instance.OnClick_Item(this.GetComponent<MarketOutfitItem>());
    }
}
