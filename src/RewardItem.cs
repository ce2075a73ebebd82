/*
 * One reward slot whose type sets both its shown text and the gold it pays. Refresh draws the slot
 * with the given gold icon, and GetReward adds the matching amount through PointController.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RewardItem
{
	public enum eType
	{
		NONE,
		GOLD_50,
		GOLD_100,
		GOLD_150,
		GOLD_200
	}
	
	public Image imgIcon, imgFrame;
	public Text txtVal;
	public GameObject objThumb;
	
	[HideInInspector]
	public eType Type;
	public Animator Anim;
	
	/// <summary>
	/// Resets the icon's rotation; for NONE, the text and sprite are left unchanged.
	/// </summary>
	public void Refresh(Sprite goldIcon)
	{
		imgIcon.rectTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
		if(Type == eType.GOLD_50)
		{
			txtVal.text = "+50";
			imgIcon.sprite = goldIcon;
		}
		else if(Type == eType.GOLD_100)
		{
			txtVal.text = "+100";
			imgIcon.sprite = goldIcon;
		}
		else if(Type == eType.GOLD_150)
		{
			txtVal.text = "+150";
			imgIcon.sprite = goldIcon;
		}
		else if(Type == eType.GOLD_200)
		{
			txtVal.text = "+200";
			imgIcon.sprite = goldIcon;
		}
	}
	
	/// <summary>
	/// NONE adds nothing; GOLD_150 turns 40 gold into 190.
	/// </summary>
	public void GetReward()
	{
		if(Type == eType.GOLD_50)
		{
			PointController.instance.SetGold(PointController.instance.Gold + 50);
		}
		else if(Type == eType.GOLD_100)
		{
			PointController.instance.SetGold(PointController.instance.Gold + 100);
		}
		else if(Type == eType.GOLD_150)
		{
			PointController.instance.SetGold(PointController.instance.Gold + 150);
		}
		else if(Type == eType.GOLD_200)
		{
			PointController.instance.SetGold(PointController.instance.Gold + 200);
		}
	}
}
