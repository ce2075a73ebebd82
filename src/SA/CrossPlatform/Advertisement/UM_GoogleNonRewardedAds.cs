using GoogleMobileAds.Api;
using System;
using SA.Foundation.Patterns;
using SA.Foundation.Templates;

namespace SA.CrossPlatform.Advertisement {
	public class UM_GoogleNonRewardedAds : UM_GoogleBaseAds, UM_iNonRewardedAds {
		InterstitialAd m_interstitial;

		public void Load(Action<SA_Result> callback) {
			Load(SA_ScriptableSingleton<UM_GoogleAdsSettings>.Instance.Platform.NonRewardedId, callback);
		}


		/// <summary>
		/// Each call destroys the previous InterstitialAd, builds a new one and replaces the stored
		/// callback. A newer Load takes over the callback of an earlier pending one.
		/// </summary>
		public void Load(string id, Action<SA_Result> callback) {
			m_loadCallback = callback;

			if (m_interstitial != null) {
				m_interstitial.Destroy();
			}

			m_interstitial = new InterstitialAd(id);
			m_interstitial.OnAdLoaded += HandleAdLoaded;
			m_interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;

			AdRequest request = UM_GoogleAdsClient.BuildAdRequest ();
			m_interstitial.LoadAd(request);
		}

		/// <summary>
		/// Requires a prior Load, since m_interstitial stays null until then.
		/// </summary>
		public void Show() {
			m_interstitial.Show();
			m_isReady = false;
		}
	}
}
