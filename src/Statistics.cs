/*
 * Tracks first-launch and first-play flags in PlayerPrefs, where a missing key reads as 1 (true).
 */
using UnityEngine;

public class Statistics : MonoBehaviour {

	public static Statistics instance;

	public const string PREF_IS_FIRST_OPEN = "PREF_IS_FIRST_OPEN";
	public const string PREF_IS_FIRST_PLAY = "PREF_IS_FIRST_PLAY";
	void Awake()
	{
		instance = GetComponent <Statistics>();
	}

	void OnApplicationQuit() {
		// Cleared on quit, so isFirstOpen stays true for the whole first session.
		PlayerPrefs.SetInt(PREF_IS_FIRST_OPEN, 0);
	}

	bool int2bool(int val) {
		return val == 0 ? false : true;
	}

	public bool isFirstOpen() {
		return int2bool(PlayerPrefs.GetInt (PREF_IS_FIRST_OPEN, 1));
	}

	public bool isFirstPlay() {
		bool result = int2bool(PlayerPrefs.GetInt (PREF_IS_FIRST_PLAY, 1));
		// Reading isFirstPlay uses up the flag: the first call returns true and every later call
		// returns false.
		if (result == true) {
			PlayerPrefs.SetInt(PREF_IS_FIRST_PLAY, 0);
		}
		return result;
	}
}
