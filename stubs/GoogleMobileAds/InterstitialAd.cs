// Stand-in for Google Mobile Ads' interstitials (GoogleMobileAds.Api): loads succeed at once, a shown ad is used up
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder { public AdRequest Build() => new AdRequest(); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() => loaded;
		public void Show()
		{
			if (!loaded) { Debug.Log($"Ad: interstitial {adUnitId} not loaded"); return; }
			loaded = false;
			Debug.Log($"Ad: interstitial {adUnitId} shown");
		}
	}
}
