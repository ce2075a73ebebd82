/*
 * Holds one outfit market page: its unlock price and its slots, with lock queries that read each
 * slot's bound OutfitItem in the same way as MarketGunPage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MarketOutfitPage
{
    public int Price;
    public List<MarketOutfitItem> OutfitItems = new List<MarketOutfitItem>();

    public MarketOutfitPage(MarketOutfitItem[] outfitItems)
    {
        OutfitItems.AddRange(outfitItems);
    }

    public int GetNumbOfLockedItems()
    {
        int count = 0;
        for (int i = 0; i < OutfitItems.Count; i++)
        {
            if (!OutfitItems[i].myOutfitItem.isUnlocked()) count++;
        }
        return count;
    }

    /// <summary>
    /// Returns the index of the first locked slot, or 0 when every slot is unlocked, so callers
    /// should check GetNumbOfLockedItems first.
    /// </summary>
    public int GetOnlyLockedItemIndex()
    {
        for (int i = 0; i < OutfitItems.Count; i++)
        {
            if (!OutfitItems[i].myOutfitItem.isUnlocked()) return i;
        }
        return 0;
    }

    /// <summary>
    /// Returns true for an empty page, since it has no locked slot.
    /// </summary>
    public bool isAllItemsUnLocked()
    {
        for (int i = 0; i < OutfitItems.Count; i++)
        {
            if (!OutfitItems[i].myOutfitItem.isUnlocked()) return false;
        }
        return true;
    }
}
