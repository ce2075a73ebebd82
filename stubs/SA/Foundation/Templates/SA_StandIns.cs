// Stand-in for the mobile services plug-in: not part of the plug-in; the hook the host calls for a fresh
// in-process start. Forgets every service's state: ad clients, sign-in, scores, store connection and
// observer, the last dialog, and the settings (the host fills them again after Reset).
using SA.CrossPlatform.Advertisement;
using SA.CrossPlatform.GameServices;
using SA.CrossPlatform.InApp;
using SA.CrossPlatform.UI;

namespace SA.Foundation.Templates {
	public static class SA_StandIns {
		public static void Reset() {
			UM_AdvertisementService.ResetStandIn();
			SA.Foundation.Patterns.SA_ScriptableSingleton<UM_GoogleAdsSettings>.ResetStandIn();
			UM_InAppService.ResetStandIn();
			UM_InAppSettings.Products.Clear();
			UM_GameService.ResetStandIn();
			UM_NativeDialog.Last = null;
		}
	}
}
