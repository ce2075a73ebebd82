/*
 * Handles game-service sign-in and the leaderboard screen. A PlayerPrefs flag, AUTO_LOG_IN,
 * decides whether Start signs in automatically. The flag is set when the player opens leaderboards
 * while signed out and cleared by a successful sign-out. ShowLeaderboards submits the stored high
 * score and then opens the native leaderboard view for the same id.
 */
using SA.CrossPlatform.GameServices;
using SA.Foundation.Templates;
using UnityEngine;

public class LeaderboardsManager : MonoBehaviour {

	public static LeaderboardsManager instance;

	void Awake()
	{
		instance = GetComponent <LeaderboardsManager>();
	}
	// Use this for initialization
	void Start () {
		if (isAutoSignInEnabled ()) {
			InitializeAndSignIn ();
		}
	}
	void SetAutoLogIn(bool state) {
		int val = state ? 1 : 0;
		PlayerPrefs.SetInt ("AUTO_LOG_IN", val);
	}
	bool isAutoSignInEnabled () {
		// A missing key reads as 0, so a fresh install does not sign in at start.
		return PlayerPrefs.GetInt ("AUTO_LOG_IN", 0) == 1 ? true : false;
	}
	void InitializeAndSignIn() {
		UM_iSignInClient gsClient = UM_GameService.SignInClient;
		gsClient.SingIn(result =>{
			if(result.IsSucceeded) {
				Debug.Log("Player is signed");
			} else {
				Debug.Log("Sing in failed: " + result.Error.FullMessage);
			}
		});
	}
	public void SignOut() {
		if (isSignedIn ()) {
			UM_GameService.SignInClient.SingOut (result => {
				if (result.IsSucceeded) {
					SetAutoLogIn(false);
					NativeDialogs.instance.ShowDialog(string.Empty,"You have sign out from google play services","Close");
					Debug.Log("Player is just out");
				} else {
					Debug.Log("Sing out failed: " + result.Error.FullMessage);
				}
			});
		} else {
			NativeDialogs.instance.ShowDialog(string.Empty,"You are not signed in to google play services","Close");
		}
	}
	public bool isSignedIn()
	{
		UM_iSignInClient gsClient = UM_GameService.SignInClient;
		if (gsClient.PlayerInfo.State == UM_PlayerState.SIGNED) {
			Debug.Log("Player is currently signed");
			return true;
		}
		return false;
	}
	public void ShowLeaderboards ()
	{
		if (isSignedIn()) {
			UM_iLeaderboardsClient lbClient = UM_GameService.LeaderboardsClient;
			string leaderboardId = "YOUR_LEADERBOARD_ID";
			int score = PointController.instance.GetHighScore ();
			int timespanFilter = 0;
			// The submit and ShowUI calls start back to back, without waiting for the submit
			// result.
			lbClient.SubmitScore (leaderboardId, score, timespanFilter, result => {
				if (result.IsSucceeded) {
					Debug.Log ("Score submitted successfully");
				} else {
					Debug.Log ("Failed to submit score: " + result.Error.FullMessage);
				}
			});
			lbClient.ShowUI (leaderboardId, result => {
				if (result.IsSucceeded) {
					Debug.Log ("User closed Leaderboards native view");
				} else {
					Debug.Log ("Failed to start Leaderboards native view: " + result.Error.FullMessage);
				}
			});
		} else {
			// Opening leaderboards while signed out only signs in and turns on auto sign-in; the
			// player has to open them again to see the board.
			SetAutoLogIn(true);
			InitializeAndSignIn();
		}
	}
}
