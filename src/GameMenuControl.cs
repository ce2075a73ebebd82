/*
 * Runs the in-game HUD and the shot buttons. Button presses set the public RIGHT/LEFT PUSH and UP
 * flags for other code to read. A press made while the active level is not ON_STAGE is set again
 * by a coroutine once the level reaches that state. The HUD builds a row of stage boxes ending in
 * a boss box, plays the boss intro and drains the health bar smoothly toward the latest value;
 * death flashes are limited to one per second. Reset destroys the boxes and returns every flag and
 * widget to its start state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMenuControl : MonoBehaviour {
	
	public static GameMenuControl instance;
	/// <summary>
	/// The UP flags stay true after release until Reset or ResetForStageChange clears them.
	/// </summary>
	public bool RIGHT_PUSH,RIGHT_UP,LEFT_PUSH,LEFT_UP;
	public GameObject objTopFloor;
	public Text txtFloor,txtScore,txtGold;
	public GameObject objTopBossStatus;
	public Text txtBossName , txtHeadBonus;
	public Animator animHeadBonus;
	public Image imgBossHealthBar;
	public Animator FrontEffector;
	public GameBossComes BossComes;
	public Transform StatusParent;
	public GameObject prfStatus,prfBossStatus;
	public Transform GotScoreInsPos;
	public GameObject prfGotScore;
	bool isFilling;
	float fillAmount;
	List<LevelStatus> ActivePages = new List<LevelStatus>();
	private bool isDeadEffectEnabled = true;
	void Awake()
	{
		instance = GetComponent <GameMenuControl>();
	}
	void Start()
	{
		Reset ();
	}
	public void Reset() {
		// Stopping coroutines first keeps a pending push or health drain from writing into the
		// fresh state.
		StopAllCoroutines ();
		for (int i = 0; i < ActivePages.Count; i++) {
			Destroy (ActivePages [i].gameObject);
		}
		ActivePages.Clear ();
		objTopFloor.SetActive (true);
		objTopBossStatus.SetActive (false);
		BossComes.gameObject.SetActive (false);
		txtHeadBonus.gameObject.SetActive (false);
		isFilling = false;
		isDeadEffectEnabled = true;
		imgBossHealthBar.fillAmount = 0;
		fillAmount = 0;
		SetStateHeadshotBonus (false);
		RIGHT_PUSH = false;
		RIGHT_UP = false;
		LEFT_PUSH = false;
		LEFT_UP = false;
	}
	public void ResetForStageChange() {
		RIGHT_PUSH = false;
		RIGHT_UP = false;
		LEFT_PUSH = false;
		LEFT_UP = false;
	}
	public void OnClick_Pause() {
		MenuTransition.instance.Activate (MenuTransition.instance.Menu_Pause);
		// A time scale of 0 freezes scaled time, which also stalls the WaitForSeconds delays in
		// this class.
		Time.timeScale = 0;
		GameStateManager.GAME_STATE = GameStateManager.GameState.PAUSE;
	}
	public void OnDown_RightShot() {
		RIGHT_PUSH = true;
		LevelController controller = MainLevelManager.instance.ActiveLevelScript;
		if (controller.LevelState != LevelController.eLevelState.ON_STAGE) {
			StartCoroutine("IWaitForChangeRightPush");
		}
	}
	public void OnUp_RightShot() {
		// Cancels a pending re-set, so a tap released before ON_STAGE does not leave RIGHT_PUSH
		// true afterwards.
		StopCoroutine("IWaitForChangeRightPush");
		RIGHT_PUSH = false;
		RIGHT_UP = true;
	}
	IEnumerator IWaitForChangeRightPush ()
	{
		LevelController controller = MainLevelManager.instance.ActiveLevelScript;
		while (controller.LevelState != LevelController.eLevelState.ON_STAGE) {
			yield return null;
		}
		// Set again because ResetForStageChange may have cleared the flag while the stage was
		// changing.
		RIGHT_PUSH = true;
		yield return null;
	
	}
	public void OnDown_LeftShot() {
		LEFT_PUSH = true;
		LevelController controller = MainLevelManager.instance.ActiveLevelScript;
		if ( controller.LevelState != LevelController.eLevelState.ON_STAGE) {
			StartCoroutine("IWaitForChangeLeftPush");
		}
	}
	public void OnUp_LeftShot() {
		StopCoroutine("IWaitForChangeLeftPush");
		LEFT_PUSH = false;
		LEFT_UP = true;
	}
	IEnumerator IWaitForChangeLeftPush ()
	{
		LevelController controller = MainLevelManager.instance.ActiveLevelScript;
		while (controller.LevelState != LevelController.eLevelState.ON_STAGE) {
			yield return null;
		}
		LEFT_PUSH = true;
		yield return null;

	}
	public void PlayBossDeadEffect() {
		if (isDeadEffectEnabled) {
			// Cleared before the trigger so both flash kinds share one cooldown; IDeadEffectSpam
			// turns it back on after one second.
			isDeadEffectEnabled = false;
			FrontEffector.SetTrigger ("White");
			StartCoroutine ("IDeadEffectSpam");
		}
	}
	public void PlayPlayerDeadEffect() {
		if (isDeadEffectEnabled) {
			isDeadEffectEnabled = false;
			FrontEffector.SetTrigger ("Red");
			StartCoroutine ("IDeadEffectSpam");
		}
	}
	IEnumerator IDeadEffectSpam() {
		yield return new WaitForSeconds (1f);
		isDeadEffectEnabled = true;
		yield return null;
	}
	public void SetGoldText(int gold) {
		txtGold.text = gold.ToString ();
	}
	public void SetScoreText(int score) {
		txtScore.text = score.ToString ();
	}
	public void SetLevelText(int floor) {
		txtFloor.text = "LEVEL " + floor.ToString ();
	}
	public void SetLevelInfinite() {
		txtFloor.text = string.Empty;
	}
	public void CreateStageStatuses(int count) {
		float insPosX = 0;
		float boxSize = 75;
		if (count % 2 == 0) {
			// Centres the row on x = 0. Example with 4 boxes of 75: the start is -150 + 37.5 =
			// -112.5, giving -112.5, -37.5, 37.5, 112.5; with 3 boxes the start is -75, giving
			// -75, 0, 75.
			insPosX = (count / 2 * boxSize) * -1 + boxSize / 2;
		} else {
			insPosX = ((count - 1) / 2 * boxSize) * -1;
		}
		GameObject obj;
		LevelStatus status;
		// Makes count - 1 regular boxes with only the first one active, then adds one inactive
		// boss box last; with count 1, only the boss box is made.
		for (int i = 0; i < count - 1; i++) {
			obj = Instantiate (prfStatus, StatusParent);
			obj.transform.localPosition = new Vector3 (insPosX, obj.transform.localPosition.y, 0);
			insPosX += boxSize;
			status = obj.GetComponent<LevelStatus>();
			ActivePages.Add(status);
			if(i != 0) {
				status.Deactivate();
			} else {
				status.Activate();
			}
		}
		obj = Instantiate (prfBossStatus, StatusParent);
		obj.transform.localPosition = new Vector3 (insPosX, obj.transform.localPosition.y, 0);
		insPosX += boxSize;
		status = obj.GetComponent<LevelStatus>();
		ActivePages.Add(status);
		status.Deactivate();
	}
	public void SetStageStatus(int count) {
		
		// Inclusive bound: count 2 activates boxes 0, 1 and 2, so count must stay below
		// ActivePages.Count.
		for (int i = 0; i <= count; i++) {
			ActivePages [i].Activate ();
		}
	}
	public void StartBossComingUI(string name) {
		objTopFloor.SetActive (false);
		// The intro starts at the boss box, which CreateStageStatuses always adds last.
		BossComes.transform.position = ActivePages [ActivePages.Count - 1].transform.position;
		BossComes.gameObject.SetActive (true);
		txtBossName.text = name;
	}
	public void ActivateBossStatuses() {
		objTopBossStatus.SetActive (true);
		imgBossHealthBar.fillAmount = 1;
	}
	public void SetBossHealthStatus(float fill) {
		// Only one drain coroutine runs at a time; later calls just move the target it chases.
		if (!isFilling) {
			isFilling = true;
			fillAmount = fill;
			StartCoroutine (IBossHealthStatus ());
		} else {
			fillAmount = fill;
		}
	}
	IEnumerator IBossHealthStatus() {
		// Drains one full bar per second and only downward; a target above the current fill ends
		// the loop at once.
		while(imgBossHealthBar.fillAmount > fillAmount ) {
			imgBossHealthBar.fillAmount -= Time.deltaTime / 1f;
			yield return null;
		}
		isFilling = false;
		yield return null;
	}
	public void CreateGotScore (int score) {
		GameObject obj = Instantiate (prfGotScore, MenuTransition.instance.Menu_Game.transform);
		obj.transform.localPosition = GotScoreInsPos.localPosition;
		// SendMessage calls any SetText method on the prefab's components, passing the score.
		obj.SendMessage("SetText", score);
	}
	public void SetStateHeadshotBonus(bool state) {
		txtHeadBonus.gameObject.SetActive (state);
	}
	public void SetHeadBonusVal(int val) {
		SetStateHeadshotBonus (true);
		txtHeadBonus.text = "x" + val.ToString ();
	}
}
