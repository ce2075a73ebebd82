/*
 * Drives interstitial and rewarded ads through the cross-platform ads client, and a stored flag
 * can turn off the client setup and interstitials. A counter starts at a random value and goes up
 * on each call of ShowIntersitinalIfAvailable. One call before a multiple of ShowIntersitialOn it
 * requests a load, and on the multiple it shows the ad if one is loaded; if not, it remembers to
 * try again on the next call. Rewarded ads load on demand, with isLoading guarding against
 * overlapping loads, show only when ready and reload right after each show; a finished view adds
 * 25 gold.
 */
using SA.CrossPlatform;
using SA.CrossPlatform.Advertisement;
using System;
using UnityEngine;

public class AdvertisingManager : MonoBehaviour {
	public static AdvertisingManager instance;
	/// <summary>
	/// Key in SecurePlayerPref; a stored value of 1 makes isAdsClosed true, which skips client
	/// initialization and all interstitial work.
	/// </summary>
	public static string DISABLED_ALL_ADS = "DISABLED_ALL_ADS"; 

	private int ShowCount;
	private bool ShowOnNext;
	/// <summary>
	/// Cycle length of the interstitial counter. Example: ShowCount 3 gives (3+1)%4==0, so a load
	/// is requested; the next call sees 4%4==0 and tries to show.
	/// </summary>
	public const int ShowIntersitialOn=4;
	private void Awake()
	{
		instance = GetComponent<AdvertisingManager>();  
	}
	// Use this for initialization
	void Start () {
		// Random.Range with ints excludes the maximum, so the counter starts at 1, 2 or 3 and the
		// first show attempt comes on the second to fourth call.
		ShowCount = UnityEngine.Random.Range(1,ShowIntersitialOn);
		ShowOnNext = false;
		if (!isAdsClosed())
		{
			UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
			client.Initialize(result =>
			{
				if(result.IsSucceeded){
					Debug.Log("Advertesment platfrom is ready to be used.");
				} else {
					Debug.Log("Failed to init " + result.Error.FullMessage);
				}
			});
		}
	}
	public void ShowIntersitinalIfAvailable()
	{
		if (!isAdsClosed())
		{
			try
			{
				if (isIntersitialShowable())
				{
					Debug.Log("Intersitial Showable");
					if (isIntersitialReady())
					{
						ShowOnNext=false;
						UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
						client.NonRewardedAds.Show();

						Debug.Log("Intersitial is showed");
					}
					else {
						// ShowOnNext keeps isIntersitialShowable true on later calls, even off the
						// cycle, until an ad is actually shown.
						ShowOnNext = true;
						Debug.Log("Intersitial is Not ready");
					}

				}
				else if (isLoadIntersitial())
				{
					UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
					LoadIntersitial();
					Debug.Log("Intersitial is loading");
				}
				else
				{
					Debug.Log("Intersitial no action");
				}
				// Counted on every path, shown or not; an exception thrown above skips this
				// increment because the empty catch swallows it.
				ShowCount++;
			}
			catch { }
		}
	}
	private bool isLoadIntersitial()
	{

		if ((ShowCount+1) % ShowIntersitialOn == 0)
			return true;
		else
			return false;
	}
	private bool isIntersitialShowable()
	{

		if ((ShowCount) % ShowIntersitialOn == 0 || ShowOnNext)
			return true;
		else
			return false;
	}
	private bool isIntersitialReady()
	{
		UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
		return client.NonRewardedAds.IsReady;
	}
	private bool isAdsClosed()
	{
		if (SecurePlayerPref.GetInt(DISABLED_ALL_ADS, 0) == 1)
			return true; 
		else
			return false;
	}
	private void LoadIntersitial()
	{
		UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
		client.NonRewardedAds.Load(result =>{
			if(result.IsSucceeded) {
				Debug.Log("NonRewardedAds loaded");
			} else {
				Debug.Log("Failed to load NonRewardedAds: " + result.Error.Message);
			}
		});
	}
	private bool isLoading;
	public void LoadRewardedAd(bool force = false) {
		
		UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
		// force bypasses both the ready check and the in-flight check; showRewardedAd uses it to
		// reload straight after a show.
		if (force || (!client.RewardedAds.IsReady && !isLoading )) {
			Debug.Log("RewardedAds loading");
			isLoading = true;
			client.RewardedAds.Load(result =>{
				if(result.IsSucceeded) {
					Debug.Log("RewardedAds loaded");
				} else {
					Debug.Log("Failed to load RewardedAds: " + result.Error.Message);
				}
				// Cleared on success and on failure alike, so a failed load does not block later
				// requests.
				isLoading = false;
			});
		}
	}
	
	public void ShowRewardedAd() {
		UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
		bool isReady = client.RewardedAds.IsReady;
		if (isReady) {
			showRewardedAd ();
		} else {
			LoadRewardedAd();
			NativeDialogs.instance.ShowDialog("Oups!","Rewarded AD is not ready! Try again after 15 sec.","Close");
		}
	}
	private void showRewardedAd() {
		
		UM_iAdsClient client = UM_AdvertisementService.GetClient(UM_AdPlatform.Default);
		bool isReady = client.RewardedAds.IsReady;
		client.RewardedAds.Show(adsResult =>{
			if(adsResult == UM_RewardedAdsResult.Finished) {
				// Only the Finished result pays out; every other result still reaches the reload
				// below.
				PointController.instance.SetGold(PointController.instance.Gold + 25);
				VideoAdRewardMenu.instance.ShowRewarded();
			}
			LoadRewardedAd(true);
			Debug.Log("Rewarded Ads finished with result: " + adsResult);
		});
	}
}
