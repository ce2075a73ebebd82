/*
 * Holds one DeadlistItem per boss, fills each from the act's levels by matching index, and updates
 * one entry's dead status on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class GangList : MonoBehaviour
{
    public List<DeadlistItem> Bosses = new List<DeadlistItem>();

    private void Start()
    {
        
    }

    public void Initialize(ActController act)
    {
        for (int i = 0; i < Bosses.Count; i++)
        {
            // Bosses[i] is paired with act.myLevels[i], so the act needs at least as many levels
            // as there are boss entries.
            Bosses[i].Initialize(act.myLevels[i].GetBossOfLevel());
        }
    }

    public void Refresh(int itemIndex, bool isDead)
    {
        Bosses[itemIndex].SetStatus(isDead);
    }
}
