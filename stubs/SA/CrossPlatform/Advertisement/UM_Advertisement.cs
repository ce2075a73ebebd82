// Stand-in for the mobile services plug-in: the advertisement service (UM_AdvertisementService, its client
// and ad interfaces). One client per platform, kept until SA_StandIns.Reset.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;

namespace SA.CrossPlatform.Advertisement {
	public enum UM_AdPlatform {
		Default,
	}

	public enum UM_RewardedAdsResult {
		Finished,
	}

	public interface UM_iNonRewardedAds {
		bool IsReady { get; }
		void Load(Action<SA_Result> callback);
		void Show();
	}

	public interface UM_iRewardedAds {
		bool IsReady { get; }
		void Load(Action<SA_Result> callback);
		void Show(Action<UM_RewardedAdsResult> callback);
	}

	public interface UM_iAdsClient {
		void Initialize(Action<SA_Result> callback);
		UM_iNonRewardedAds NonRewardedAds { get; }
		UM_iRewardedAds RewardedAds { get; }
	}

	public static class UM_AdvertisementService {
		static readonly Dictionary<UM_AdPlatform, UM_iAdsClient> s_clients = new Dictionary<UM_AdPlatform, UM_iAdsClient>();

		public static UM_iAdsClient GetClient(UM_AdPlatform platform) {
			if (!s_clients.TryGetValue(platform, out UM_iAdsClient client)) {
				// Any platform value gets a UM_GoogleAdsClient here, while the plug-in returns the
				// client of the platform asked for.
				client = new UM_GoogleAdsClient();
				s_clients[platform] = client;
			}
			return client;
		}

		internal static void ResetStandIn() { s_clients.Clear(); }
	}
}
