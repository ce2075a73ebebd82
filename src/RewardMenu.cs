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
	
	IEnumerator ISelectReward()
	{
		yield return null;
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
