using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardMenu : MonoBehaviour
{
	public GameObject objBtnOk;
	public Sprite GoldIcon;
	public List<RewardItem> RewardItems = new List<RewardItem>();
	void Start ()
	{
		objBtnOk.SetActive(false);
	}
	
	/// <summary>
	/// Each time the menu is shown, any earlier reward coroutine is stopped and a new one starts.
	/// </summary>
	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(ISelectReward());
	}
	
	/// <summary>
	/// Gives every item a random gold type and pays one of them, chosen at random. Waits first, so
	/// Start, which hides OK, has run.
	/// </summary>
	IEnumerator ISelectReward()
	{
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < RewardItems.Count; i++)
		{
			// NONE (0) is left out: every item shows a gold reward.
			RewardItems[i].Type = (RewardItem.eType)Random.Range(1, 5);
			RewardItems[i].Refresh(GoldIcon);
		}
		RewardItems[Random.Range(0, RewardItems.Count)].GetReward();
		objBtnOk.SetActive(true);
	}
	
	/// <summary>
	/// OK is hidden before closing, so it starts hidden on the next open.
	/// </summary>
	public void OnClick_Ok()
	{
		objBtnOk.SetActive(false);
		
		gameObject.SetActive(false);
	}
}
