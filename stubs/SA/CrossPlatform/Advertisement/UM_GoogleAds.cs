// Stand-in for the mobile services plug-in: its Google ads side (settings asset, client, the base of the
// ad wrappers, rewarded ads). The non-rewarded wrapper is src's UM_GoogleNonRewardedAds.
// A unit id that isn't empty loads; a shown rewarded video reports Finished.
using System;
using GoogleMobileAds.Api;
using SA.Foundation.Patterns;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.CrossPlatform.Advertisement {
	// Filled by the host, as the settings asset would be in Unity.
	public class UM_GoogleAdsSettings : SA_ScriptableSingleton<UM_GoogleAdsSettings> {
		public UM_GoogleAdsIds Platform { get; } = new UM_GoogleAdsIds();
	}

	public class UM_GoogleAdsIds {
		public string NonRewardedId = string.Empty;
		public string RewardedId = string.Empty;
	}

	public class UM_GoogleAdsClient : UM_iAdsClient {
		public UM_iNonRewardedAds NonRewardedAds { get; } = new UM_GoogleNonRewardedAds();
		public UM_iRewardedAds RewardedAds { get; } = new UM_GoogleRewardedAds();

		public void Initialize(Action<SA_Result> callback) {
			callback?.Invoke(new SA_Result());
		}

		public static AdRequest BuildAdRequest() {
			return new AdRequest();
		}
	}

	public abstract class UM_GoogleBaseAds {
		protected Action<SA_Result> m_loadCallback;
		protected bool m_isReady;

		public bool IsReady => m_isReady;

		protected void HandleAdLoaded(object sender, EventArgs args) {
			m_isReady = true;
			m_loadCallback?.Invoke(new SA_Result());
		}

		protected void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			m_isReady = false;
			m_loadCallback?.Invoke(new SA_Result(new SA_Error(1, args.Message)));
		}
	}

	internal class UM_GoogleRewardedAds : UM_GoogleBaseAds, UM_iRewardedAds {
		public void Load(Action<SA_Result> callback) {
			m_loadCallback = callback;
			string id = SA_ScriptableSingleton<UM_GoogleAdsSettings>.Instance.Platform.RewardedId;
			if (string.IsNullOrEmpty(id)) {
				HandleAdFailedToLoad(this, new AdFailedToLoadEventArgs("No rewarded unit id"));
			} else {
				HandleAdLoaded(this, EventArgs.Empty);
			}
		}

		// With no loaded video nothing is shown and no result comes, as with the plug-in.
		public void Show(Action<UM_RewardedAdsResult> callback) {
			if (!m_isReady) {
				return;
			}
			Engine.Out.WriteLine("[ads] rewarded video shown");
			m_isReady = false;
			callback?.Invoke(UM_RewardedAdsResult.Finished);
		}
	}
}
