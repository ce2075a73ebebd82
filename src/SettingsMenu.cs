/*
 * Settings screen that keeps sound and music on or off in PlayerPrefs and applies them to the
 * scene. Start loads both, defaulting to on, and applies them; each toggle flips the stored value
 * and reapplies it. Sound state is also held in the static SoundState, while music state is read
 * back from PlayerPrefs each time. Other buttons hand off sign-out, rating and the return to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
	public GameObject[] imgSoundOff, imgSoundOn;
	public GameObject[] Sounds;
	public static string PREF_MUSIC = "PREF_MUSIC";
	public static string PREF_SOUND = "PREF_SOUND";
	
	public static int SoundState; // 0: OFF, 1: ON
	public static int MusicState; // 0: OFF, 1: ON
	
	public AudioSource Music;
	public GameObject MusicOn, MusicOff;
	public Button GoogleLogIn;
	public Text txtGoogleLog;
	void Start ()
	{
		SoundState = PlayerPrefs.GetInt(PREF_SOUND, 1);
		MusicState = PlayerPrefs.GetInt(PREF_MUSIC, 1);

		SetSoundState(int2bool(SoundState));
		SetMusic();
	}

	public void LogInOut()
	{
		LeaderboardsManager.instance.SignOut();
	}
	
	public void GiveRate()
	{
		NativeDialogs.instance.GiveRate();
	}
	
	public void ChangeSoundState()
	{
		if(SoundState == 1)
		{
			SoundState = 0;
		}
		else
		{
			SoundState = 1;
		}

		PlayerPrefs.SetInt(PREF_SOUND, SoundState);
		SetSoundState(int2bool(SoundState));
	}

	/// <summary>
	/// Switches the on/off icons and turns the AudioSource of each object in Sounds on or off; each
	/// of those objects needs an AudioSource.
	/// </summary>
	private void SetSoundState(bool state)
	{
		for(int i = 0; i < imgSoundOff.Length; i++)
		{
			imgSoundOff[i].SetActive(!state);
		}
		
		for(int i = 0; i < imgSoundOn.Length; i++)
		{
			imgSoundOn[i].SetActive(state);
		}

		if(state == true)
		{
			for(int i=0; i<Sounds.Length; i++)
			{
				Sounds[i].GetComponent<AudioSource>().enabled = true;
			}
		}
		else
		{
			for(int i=0; i<Sounds.Length; i++)
			{
				Sounds[i].GetComponent<AudioSource>().enabled = false;
			}
		}
	}
	
	public void ChangeMusicState()
	{
		// A missing key counts as on, so the first toggle turns music off.
		bool state = int2bool(PlayerPrefs.GetInt(PREF_MUSIC, 1));

		if(state == true)
		{
			PlayerPrefs.SetInt(PREF_MUSIC, 0);
		}
		else
		{
			PlayerPrefs.SetInt(PREF_MUSIC, 1);
		}
		SetMusic();
	}

	private void SetMusic()
	{
		bool state = int2bool(PlayerPrefs.GetInt(PREF_MUSIC, 1));
		if(state == true)
		{
			Music.enabled = true;
			MusicOn.SetActive(true);
			MusicOff.SetActive(false);
		}
		else
		{
			MusicOn.SetActive(false);
			MusicOff.SetActive(true);
			Music.enabled = false;
		}
	}
	
	/// <summary>
	/// Any positive value is true; 0 and negatives are false.
	/// </summary>
	public static bool int2bool(int i)
	{
		return (i > 0) ? true : false;
	}
	
	public static int bool2int(bool i)
	{
		return (i == true) ? 1 : 0;
	}

	public void Main_OnClick()
	{
		MenuTransition.instance.Activate(MenuTransition.instance.Menu_Main);
	}
}
