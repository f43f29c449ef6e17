// Stand-in for the Google Mobile Ads (AdMob) plug-in (GoogleMobileAds.Api): no ad network here;
// the ads print what they would show. A loaded interstitial reports IsLoaded; no user closes it
// here, so OnAdClosed is never raised.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Top,
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " loaded at " + position);
		}

		public void Show()
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " shown");
		}

		public void Hide()
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine("AdMob: interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("AdMob: interstitial " + adUnitId + " shown");
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
