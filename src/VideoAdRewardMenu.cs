/*
 * Shows a reward dialog with a sound, and hides it on close; Awake sets the static instance.
 */
using UnityEngine;

public class VideoAdRewardMenu : MonoBehaviour
{
	public static VideoAdRewardMenu instance;
	public GameObject dlgRewarded;
	void Awake()
	{
		instance = GetComponent<VideoAdRewardMenu>();
	}

	void Start ()
	{
	}
	
	public void ShowRewarded()
	{
		InGameAudioControl.instance.PlayAudio(InGameAudioControl.instance.DeadListFinish, 0f);
		dlgRewarded.SetActive(true);
	}

	public void OnClick_Close()
	{
		dlgRewarded.SetActive(false);
	}
}
