// Stand-in for Google Mobile Ads, an ad service that can't be had here: no network; a loaded ad
// prints that it shows.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public enum AdSize { SmartBanner }

	public enum AdPosition { Bottom }

	public class BannerView
	{
		string adUnitId;
		AdPosition position;

		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request) { Console.WriteLine ("Ad: banner " + adUnitId + " shows at the " + position); }
	}

	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			loaded = true;
			Console.WriteLine ("Ad: interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			loaded = false;
			Console.WriteLine ("Ad: interstitial " + adUnitId + " shows");
		}
	}
}
