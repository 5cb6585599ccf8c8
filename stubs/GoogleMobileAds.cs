// Stand-in for the interstitial ad service (GoogleMobileAds.Api): the types that the game's files
// and the plugin's own files in src/GoogleMobileAds/ use but do not hold. Nothing is fetched: LoadAd
// marks the ad loaded, and Show puts it on the screen log, then raises OnAdClosed as a viewer
// closing it would.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize {}

	public class AdFailedToLoadEventArgs : EventArgs {}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			Engine.log.Add("interstitial ad: " + adUnitId);
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}
}
