/*
 * Outfit shop menu built on MarketMenu's pages. At start it gathers the item views under each
 * page, binds them to the player outfits by index, and opens on the page that holds the worn
 * outfit. Pages are treated as nine items each, and each page has one unlock price. Paying that
 * price either unlocks the page's only locked item at once or starts a coroutine that flashes
 * random locked items nine times and then unlocks the last one shown. While that runs,
 * isRandomUnlocking blocks item clicks, further unlocks and the back button, and the bottom bar
 * and page scrolling are off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MarketOutfitMenu : MarketMenu
{
	public static MarketOutfitMenu instance;
	public GameObject objUnlockButton, objUnlockButtonNotEnoughGold, objBottom;
	public Text txtUnlockPrice;
	/// <summary>
	/// Item views in page order; an item's index here is the outfit index passed to SetOutfit.
	/// </summary>
	public List<MarketOutfitItem> Outfits = new List<MarketOutfitItem>();
	public List<MarketOutfitPage> OutfitPages = new List<MarketOutfitPage>();
	void Awake()
	{
		instance = GetComponent<MarketOutfitMenu>();
	}

	protected override void Start () {
		base.Start();
		
		Initialize();
	}
	
	public void OnMarketActivated()
	{
		RefreshUnlockButton();
	}
	
	void Initialize()
	{
		// OutfitPages must line up with Pages by index and be at least as long, or OutfitPages[i]
		// throws.
		for(int i=0; i<Pages.Count; i++)
		{
			MarketOutfitItem[] items = Pages[i].GetComponentsInChildren<MarketOutfitItem>();
			Outfits.AddRange(items);
			OutfitPages[i].OutfitItems.AddRange(items);
		}
		
		// Outfit data beyond the number of item views is skipped.
		for(int i=0; i<CommonPlayerOutfits.instance.Outfits.Count; i++)
		{
			if(i < Outfits.Count)
			{
				// Nine items per page: index 17 gives 17 / 9 = 1.88, truncated to page 1.
				int pageId = (int)(i / 9f);
				Outfits[i].Initialize(CommonPlayerOutfits.instance.Outfits[i], pageId);
			}
		}
		
		int activeItemId = CommonPlayerSettings.instance.GetPlayerOutfitId();
		// Outfit id 20 opens page 2.
		int selectedPage =  (int)(activeItemId / 9f);
		SelectPageDirect(selectedPage);
	}

	/// <summary>
	/// After the base call, shows the page price and hides the unlock button once the page has no
	/// locked items; SelectPageDirect below does the same.
	/// </summary>
	protected override void SelectPage(int index)
	{
		base.SelectPage(index);

		txtUnlockPrice.text = OutfitPages[index].Price.ToString();
		if(OutfitPages[SelectedPage].isAllItemsUnLocked())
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
		
		txtUnlockPrice.text = OutfitPages[index].Price.ToString();
		if(OutfitPages[SelectedPage].isAllItemsUnLocked())
		{
			objUnlockButton.SetActive(false);
		}
		else
		{
			objUnlockButton.SetActive(true);
		}
		
		RefreshUnlockButton();
	}

	void Refresh()
	{
		for(int i=0; i<OutfitPages.Count; i++)
		{
			for(int j=0; j<OutfitPages[i].OutfitItems.Count; j++)
			{
				OutfitPages[i].OutfitItems[j].Refresh();
			}
		}

		RefreshUnlockButton();
	}

	/// <summary>
	/// Equal gold counts as enough: a price of 100 with 100 gold hides the overlay.
	/// </summary>
	void RefreshUnlockButton()
	{
		int unlockPrice = OutfitPages[SelectedPage].Price;
		if(PointController.instance.Gold >= unlockPrice)
		{
			objUnlockButtonNotEnoughGold.SetActive(false);
		}
		else
		{
			objUnlockButtonNotEnoughGold.SetActive(true);
		}
	}
	
	/// <summary>
	/// Equips the item and redraws all items; ignored while the random unlock runs, so the
	/// coroutine clears the flag before calling it.
	/// </summary>
	public void OnClick_Item(MarketOutfitItem marketItem)
	{
		if(!isRandomUnlocking)
		{
			InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.OutfitWear, 0f);
			PlayerCreator.ActivePlayerMain.myOutfit.SetOutfit(Outfits.IndexOf(marketItem));
			Refresh();
		}
	}

	/// <summary>
	/// With too little gold, nothing is taken and nothing unlocks.
	/// </summary>
	public void OnClick_Unlock()
	{
		int unlockPrice = OutfitPages[SelectedPage].Price;
		if(PointController.instance.Gold >= unlockPrice)
		{
			int curPoint = PointController.instance.Gold;
			curPoint -= unlockPrice;
			PointController.instance.SetGold(curPoint);

			UnlockRandom();
		}
	}

	void UnlockRandom()
	{
		if(!isRandomUnlocking)
		{
			// The random pick never repeats its previous choice, so with one candidate it could
			// not finish; this branch unlocks and wears that item directly.
			if(OutfitPages[SelectedPage].GetNumbOfLockedItems() == 1)
			{
				int itemInd = OutfitPages[SelectedPage].GetOnlyLockedItemIndex();
				OutfitPages[SelectedPage].OutfitItems[itemInd].myOutfitItem.Unlock();
				OnClick_Item(OutfitPages[SelectedPage].OutfitItems[itemInd]);

				objUnlockButton.SetActive(true);
				PagesScrollRect.enabled = true;
				if(OutfitPages[SelectedPage].isAllItemsUnLocked())
				{
					objUnlockButton.SetActive(false);
				}
			}
			else
			{
				isRandomUnlocking = true;
				StartCoroutine(IUnlockRandom());
			}
		}
	}

	/// <summary>
	/// After the nine flashes: 0.5s waits after picks 0-3, 0.4s after picks 4-6, 0.25s after pick
	/// 7, none after pick 8, then 0.75s. That totals 4.2s before the unlock.
	/// </summary>
	IEnumerator IUnlockRandom()
	{
		objBottom.SetActive(false);
		PagesScrollRect.enabled = false;
		MarketOutfitPage outfitPage = OutfitPages[SelectedPage];
		for(int i=0; i<outfitPage.OutfitItems.Count; i++)
		{
			outfitPage.OutfitItems[i].SetSelected(false);
		}
		// -1 matches no slot, so the first pick may be any locked item.
		int selectedItemIdInPage = -1;
		float waitVal = 0.5f;
		for(int i=0; i < 9; i++)
		{
			selectedItemIdInPage = GetValidRandomItemFromGroup(selectedItemIdInPage);
			OutfitPages[SelectedPage].OutfitItems[selectedItemIdInPage].SetSelected(true);
			InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick, 1f);
			if(i == 8)
			{
				break;
			}
			yield return new WaitForSeconds(waitVal);
			OutfitPages[SelectedPage].OutfitItems[selectedItemIdInPage].SetSelected(false);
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
		// Cleared before OnClick_Item, which would otherwise ignore the call.
		isRandomUnlocking = false;

		OutfitPages[SelectedPage].OutfitItems[selectedItemIdInPage].myOutfitItem.Unlock();
		OnClick_Item(OutfitPages[SelectedPage].OutfitItems[selectedItemIdInPage]);

		objBottom.SetActive(true);
		PagesScrollRect.enabled = true;
		if(OutfitPages[SelectedPage].isAllItemsUnLocked())
		{
			objUnlockButton.SetActive(false);
		}
		Refresh();

		yield return null;
	}

	/// <summary>
	/// Price of the page containing the item, or 0 if no page has it.
	/// </summary>
	public int GetPriceOfItem(MarketOutfitItem item)
	{
		for(int i=0; i<OutfitPages.Count; i++)
		{
			if(OutfitPages[i].OutfitItems.Contains(item))
			{
				return OutfitPages[i].Price;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Needs at least one locked slot other than lastOne on the selected page, or the loop does not
	/// end.
	/// </summary>
	public int GetValidRandomItemFromGroup(int lastOne)
	{
		int rndItemId = 0;
		while(true)
		{
			// The integer overload excludes the upper bound, giving slots 0 to 8.
			rndItemId = Random.Range(0, 9);
			if(
				(!OutfitPages[SelectedPage].OutfitItems[rndItemId].myOutfitItem.isUnlocked()) &&
				(rndItemId != lastOne)
				)
			{
				break;
			}
		}

		return rndItemId;
	}

	public override void OnClick_Back()
	{
		if(!isRandomUnlocking)
		{
			base.OnClick_Back();
		}
	}
}
