// Stand-in for the Google ads plug-in (GoogleMobileAds.Api): InterstitialAd, AdRequest and the event args.
// A unit id that isn't empty loads (OnAdLoaded), an empty one fails (OnAdFailedToLoad); a loaded
// interstitial shows once, a destroyed one never.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public AdFailedToLoadEventArgs(string message) { Message = message; }

		public string Message { get; }
	}

	public class CustomNativeEventArgs : EventArgs {
	}

	public class InterstitialAd {
		readonly string m_adUnitId;
		bool m_loaded;

		public InterstitialAd(string adUnitId) {
			m_adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd(AdRequest request) {
			if (string.IsNullOrEmpty(m_adUnitId)) {
				m_loaded = false;
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs("No interstitial unit id"));
			} else {
				m_loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Show() {
			if (!m_loaded) {
				return;
			}
			m_loaded = false;
			Engine.Out.WriteLine("[ads] interstitial shown");
		}

		// Releases the ad: it no longer shows and its events no longer fire.
		public void Destroy() {
			m_loaded = false;
			OnAdLoaded = null;
			OnAdFailedToLoad = null;
		}
	}
}
