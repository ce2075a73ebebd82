/*
 * Shows the gang roster of the player's current act and hands out the act reward. Start collects
 * the GangList children and pairs each with the act of the same index. Refresh then shows only the
 * current act's list and marks its bosses dead up to the last level reached. ListFinished opens
 * the menu with every boss marked dead and swaps Back for a reward button; the reward button
 * parses its label back into gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeadListMenu : MonoBehaviour {

	public static DeadListMenu instance;

	public Transform GangsParent;
	[HideInInspector]
	public GangList ActiveGangList;
	public GameObject btnBack, btnGetReward;
	public Text txtReward;
	public Text txtName;

	private List<GangList> Gangs = new List<GangList>();

	void Awake()
	{
		instance = GetComponent <DeadListMenu>();
		btnGetReward.SetActive (false);
	}
	void Start()
	{
		Initialize ();
	}
	void Initialize() {
		Gangs.AddRange (GangsParent.GetComponentsInChildren<GangList> ());
		for (int i = 0; i < Gangs.Count; i++) {
			Gangs [i].Initialize (MainLevelManager.instance.Acts [i]);
		}
		Refresh ();
	}
	public void ListFinished() {
		MenuTransition.instance.Activate (MenuTransition.instance.Menu_Deadlist);
		txtReward.text = MainLevelManager.instance.Acts [MainLevelManager.LastActNumb].Reward.ToString ();
		for (int i = 0; i < ActiveGangList.Bosses.Count; i++) {
			ActiveGangList.Refresh (i, true);
		}
		btnBack.SetActive (false);
		btnGetReward.SetActive (true);
	}
	public void Refresh() {
		int lastLevel = MainLevelManager.instance.GetLastLevel ();
		int lastAct = MainLevelManager.instance.GetLastAct ();
		for(int i = 0; i < Gangs.Count; i++) {
			Gangs[i].gameObject.SetActive(false);
		}
		// An act index past the last list means every act is done, so no list is shown.
		if (lastAct < Gangs.Count) {
			ActiveGangList = Gangs [lastAct];
			txtName.text = MainLevelManager.instance.Acts [lastAct].Name;
			Gangs [lastAct].gameObject.SetActive (true);
			for (int i = 0; i < ActiveGangList.Bosses.Count; i++) {
				// Six levels per act are assumed here: act 1, boss 2 maps to level 8, which counts
				// as dead once lastLevel is above 8.
				int currentIndex = lastAct * 6 + i;
				if (currentIndex < lastLevel) {
					ActiveGangList.Refresh (i, true);
				} else {
					ActiveGangList.Refresh (i, false);
				}
			}
		} else {
			txtName.text = "ALL GANGS DEAD";
			Debug.Log ("GANG LIST EKSIK");
		}
	}
	public void OnClick_GetReward() {
		PointController.instance.SetGold (int.Parse (txtReward.text) + PointController.instance.Gold);
		btnBack.SetActive (true);
		btnGetReward.SetActive (false);
		MenuTransition.instance.Activate (MenuTransition.instance.Menu_End);
	}
	public void OnClick_Back() {
		MenuTransition.instance.Activate (MenuTransition.instance.Menu_Main);
	}
}
