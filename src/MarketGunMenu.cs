/*
 * A gun market built on MarketMenu's paged scrolling. Initialize collects the slot components from
 * each page, binds them in order to CommonGun's guns, and opens the page that holds the player's
 * gun. Each page has a price; paying it unlocks one locked gun on that page. This happens at once
 * when only one locked gun remains, and otherwise after a nine-step highlight over random locked
 * slots. While that animation runs, isRandomUnlocking blocks item clicks, further unlocks and the
 * back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Groups one page's market slots with the gold price of unlocking a gun there; the lock queries
/// read each slot's bound GunItem.
/// </summary>
[System.Serializable]
public class MarketGunPage
{
    public int Price;
    public List<MarketGunItem> GunItems = new List<MarketGunItem>();

    public MarketGunPage(MarketGunItem[] gunItems)
    {
        GunItems.AddRange(gunItems);
    }

    public bool isAllItemsUnLocked()
    {
        for (int i = 0; i < GunItems.Count; i++)
        {
            if (!GunItems[i].myGunItem.isUnlocked()) return false;
        }
        return true;
    }

    public int GetNumbOfLockedItems()
    {
        int count = 0;
        for (int i = 0; i < GunItems.Count; i++)
        {
            if (!GunItems[i].myGunItem.isUnlocked()) count++;
        }
        return count;
    }

    /// <summary>
    /// Returns the index of the first locked slot, or 0 when no slot is locked, so callers check
    /// the locked count first.
    /// </summary>
    public int GetOnlyLockedItemIndex()
    {
        for (int i = 0; i < GunItems.Count; i++)
        {
            if (!GunItems[i].myGunItem.isUnlocked()) return i;
        }
        return 0;
    }
}

public class MarketGunMenu : MarketMenu
{
    public static MarketGunMenu instance;
    public MarketGunInfo InfoMenu;

    public GameObject objUnlockButton;
    public GameObject objUnlockButtonNotEnoughGold;
    public GameObject objBottom;
    
    public Text txtUnlockPrice;

    public List<MarketGunItem> Guns = new List<MarketGunItem>();
    public List<MarketGunPage> GunPages = new List<MarketGunPage>();

    /// <summary>
    /// Hides MarketMenu's private Awake and sets the static instance used by the slots, the info
    /// panel and the main menu.
    /// </summary>
    private new void Awake()
    {
        instance = GetComponent<MarketGunMenu>();
        
    }

    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    public void OnMarketActivated()
    {
        RefreshUnlockButton();
    }

    /// <summary>
    /// Slots are appended page by page, so the order of Guns is page order and then child order
    /// within each page; GunPages needs at least as many entries as Pages.
    /// </summary>
    private void Initialize()
    {
        for (int i = 0; i < Pages.Count; i++)
        {
            MarketGunItem[] items = Pages[i].GetComponentsInChildren<MarketGunItem>();
            Guns.AddRange(items);

            GunPages[i].GunItems.AddRange(items);
        }

        for (int i = 0; i < CommonGun.instance.Guns.Count; i++)
        {
            // Guns beyond the number of slots get no slot.
            if (i < Guns.Count)
            {
                // Nine slots per page: index 8 falls on page 0 and index 9 on page 1.
                int pageId = (int)(i / 9f);
                Guns[i].Initialize(CommonGun.instance.Guns[i], pageId);
            }
        }

        int playerGunId = CommonPlayerSettings.instance.GetPlayerGunId();
        // Opens the page that holds the player's gun, with no scroll animation; gun id 20, for
        // example, opens page 2.
        int initialPageId = (int)(playerGunId / 9f);

        SelectPageDirect(initialPageId);
    }

    protected override void SelectPage(int index)
    {
        base.SelectPage(index);

        txtUnlockPrice.text = GunPages[index].Price.ToString();
        // Besides moving the pager, the override shows the page price and hides the unlock button
        // once every gun on the page is unlocked.
        if (GunPages[SelectedPage].isAllItemsUnLocked())
        {
            objUnlockButton.SetActive(false);
        }
        else
        {
            objUnlockButton.SetActive(true);
        }

        RefreshUnlockButton();
    }

    protected override void SelectPageDirect(int index)
    {
        base.SelectPageDirect(index);

        txtUnlockPrice.text = GunPages[index].Price.ToString();
        if (GunPages[SelectedPage].isAllItemsUnLocked())
        {
            objUnlockButton.SetActive(false);
        }
        else
        {
            objUnlockButton.SetActive(true);
        }

        RefreshUnlockButton();
    }

    private void Refresh()
    {
        for (int i = 0; i < GunPages.Count; i++)
        {
            for (int b = 0; b < GunPages[i].GunItems.Count; b++)
            {
                GunPages[i].GunItems[b].Refresh();
            }
        }

        RefreshUnlockButton();
    }

    private void RefreshUnlockButton()
    {
        int cost = GunPages[SelectedPage].Price;

        // The not-enough-gold overlay shows whenever gold is below the current page's price.
        if (PointController.instance.Gold >= cost)
        {
            objUnlockButtonNotEnoughGold.SetActive(false);
        }
        else
        {
            objUnlockButtonNotEnoughGold.SetActive(true);
        }
    }

    public void OnClick_Item(MarketGunItem marketItem, int pageId,bool activateInfo)
    {
        if(!isRandomUnlocking)
        { 
            // Equips the gun at the slot's position in Guns, which is the CommonGun index the slot
            // was bound to in Initialize.
            PlayerCreator.ActivePlayerMain.myWeaponControl.SetGun(Guns.IndexOf(marketItem));

            if (activateInfo)
            {
                this.InfoMenu.gameObject.SetActive(true);
                InfoMenu.Initialize(marketItem);
            }
            else
            {
                InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.GunSelect);
            }

            // Redraws every slot, so the selected marker moves to the gun just equipped, and
            // rechecks the gold overlay.
            Refresh();
        }
    }

    public void OnClick_Unlock()
    {
        // With too little gold the click does nothing; otherwise the page price is taken before
        // the unlock starts.
        int cost = GunPages[SelectedPage].Price;

        if (PointController.instance.Gold >= cost)
        { 
            int newGold = PointController.instance.Gold - cost;
            PointController.instance.SetGold(newGold);

            UnlockRandom();
        }
    }

    private void UnlockRandom()
    {
        if (!isRandomUnlocking)
        {
            // With a single locked gun left, the animation is skipped and that gun is unlocked and
            // equipped at once.
            if(GunPages[SelectedPage].GetNumbOfLockedItems() == 1)
            {
                int id = GunPages[SelectedPage].GetOnlyLockedItemIndex();
                GunPages[SelectedPage].GunItems[id].myGunItem.Unlock();

                OnClick_Item(GunPages[SelectedPage].GunItems[id], SelectedPage, false);

                // The button is shown first and then hidden again if the page is now fully
                // unlocked.
                objUnlockButton.SetActive(true);
                PagesScrollRect.enabled = true;
                if (GunPages[SelectedPage].isAllItemsUnLocked())
                {
                    objUnlockButton.SetActive(false);
                }
                return;
            }
            isRandomUnlocking = true;
            StartCoroutine(IUnlockRandom());
        }
    }

    IEnumerator IUnlockRandom()
    {
        // Hides the bottom bar and stops page scrolling for the animation, then clears every
        // selected marker on the page.
        objBottom.SetActive(false);
        PagesScrollRect.enabled = false;

        MarketGunPage gunPage = GunPages[SelectedPage];
        for (int i = 0; i < gunPage.GunItems.Count; i++)
        {
            gunPage.GunItems[i].SetSelected(false);
        }

        // The value -1 matches no slot, so the first pick may be any locked slot.
        int selectedItemIdInPage = -1;
        float waitVal = 0.5f;

        // Nine steps, each landing on a locked gun other than the last one. Waits are 0.5 s for
        // steps 0 to 3, 0.4 s for 4 to 6 and 0.25 s for step 7; the last step does not wait, so the
        // highlight speeds up.
        for (int i = 0; i < 9; i++)
        {
            // Each pick differs from the one before it, so with two locked guns the highlight
            // alternates between them.
            selectedItemIdInPage = GetValidRandomItemFromGroup(selectedItemIdInPage);
            GunPages[SelectedPage].GunItems[selectedItemIdInPage].SetSelected(true);
            InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick, 1f);

            if(i == 8)
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(waitVal);
                GunPages[SelectedPage].GunItems[selectedItemIdInPage].SetSelected(false);
            }

            if(i == 3)
            {
                waitVal = 0.4f;
            }
            else if(i == 6)
            {
                waitVal = 0.25f;
            }
        }

        yield return new WaitForSeconds(0.75f);
        // After a 0.75 s pause on the final pick, the flag is cleared before OnClick_Item runs,
        // because that method ignores clicks while the flag is set.
        isRandomUnlocking = false;

        GunPages[SelectedPage].GunItems[selectedItemIdInPage].myGunItem.Unlock();

        OnClick_Item(GunPages[SelectedPage].GunItems[selectedItemIdInPage], SelectedPage,false);

        objBottom.SetActive(true);
        PagesScrollRect.enabled = true;
        if (GunPages[SelectedPage].isAllItemsUnLocked())
        {
            objUnlockButton.SetActive(false);
        }

        // A final Refresh redraws all slots and rechecks the unlock button against the remaining
        // gold.
        Refresh();
        
        yield return null;
    }

    /// <summary>
    /// Returns the price of the first page whose slot list contains the item, or 0 if no page does.
    /// </summary>
    public int GetPriceOfItem(MarketGunItem item)
    {
        for (int i = 0; i < GunPages.Count; i++)
        {
            if (GunPages[i].GunItems.Contains(item))
            {
                return GunPages[i].Price;
            }
        }
        return 0;
    }

    /// <summary>
    /// Draws random slot indices from 0 to 8 until it finds one that is locked and is not lastOne.
    /// It reads nine slots on the page and loops until such a slot turns up.
    /// </summary>
    public int GetValidRandomItemFromGroup(int lastOne)
    {
        int val = 0;

        while(true)
        {
            val = Random.Range(0, 9);
            if (!GunPages[SelectedPage].GunItems[val].myGunItem.isUnlocked() && (val != lastOne)) break;
        }

        return val;
    }

    public override void OnClick_Back()
    {
        // Leaving the market is ignored while the unlock animation runs.
        if(!isRandomUnlocking)
        {
            base.OnClick_Back();
        }
    }

}
