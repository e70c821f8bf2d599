// Stand-in for the mobile ads SDK, an ad service that can't be had here: no network. An ad is loaded as
// soon as it is requested, and showing it writes a line to the console.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		/// <summary>Counted for the host and its tests.</summary>
		public static int requests, shows;
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; requests++; }
		public bool IsLoaded() => loaded;
		public void Show() { shows++; Console.WriteLine("[ad] interstitial shown"); }
	}
}
