/*
 * Static int read and write that pass straight through to PlayerPrefs.
 */
using UnityEngine;

public class SecurePlayerPref : MonoBehaviour
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
}
