/*
 * Fills the end-of-level panel and routes its buttons. Activate shows the level and score, then
 * offers Continue on a win or Restart on a loss. Each navigation button first ends the running
 * game through GameOverDirect, then restarts the level, advances to the next one or returns to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndMenu : MonoBehaviour {

	public static GameEndMenu instance;
	public Text txtLevel,txtEndScore,txtNextLevel;
	public GameObject btnContunie,btnRestart;
	void Awake()
	{
		instance = GetComponent <GameEndMenu>();
	}
	public void Activate(bool isWin,int endScore, bool isHighScore, int level) {
		MenuTransition.instance.Activate(MenuTransition.instance.Menu_End);
		txtEndScore.transform.parent.gameObject.SetActive (false);
		// level is zero-based: level 0 shows LEVEL:1 and, after a win, the next-level label shows
		// LEVEL:2.
		txtLevel.text = "LEVEL:" + (level + 1).ToString();
		txtEndScore.transform.parent.gameObject.SetActive (true);
		txtEndScore.text = endScore.ToString ();
		if (isWin) {
			if (MainLevelManager.instance.isAllLevelsDone (true)) {
				btnContunie.SetActive (true);
				btnRestart.SetActive (false);
				// When every level is done, the next-level label reads LEVEL INF. instead of a
				// number.
				txtNextLevel.text = "LEVEL INF.";
			} else {
				btnContunie.SetActive (true);
				btnRestart.SetActive (false);
				txtNextLevel.text = "LEVEL:" + (level + 2).ToString();
			}
		} else {
			btnContunie.SetActive (false);
			btnRestart.SetActive (true);
		}
	}
	public void OnClick_Restart() {
		GameStateManager.instance.GameOverDirect ();
		GameStateManager.instance.StartGame (MainLevelManager.LastLevelNumb);
	}
	public void OnClick_MainMenu() {
		GameStateManager.instance.GameOverDirect ();
		MenuTransition.instance.Activate (MenuTransition.instance.Menu_Main);
	}
	public void OnClick_Contunie() {
		GameStateManager.instance.GameOverDirect ();
		GameStateManager.instance.StartGame (MainLevelManager.LastLevelNumb + 1);
	}
	public void OnClick_Leaderboard() {
		LeaderboardsManager.instance.ShowLeaderboards ();
		InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.NormalButtonClick,0);
	}
}
