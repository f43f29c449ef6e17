// Stand-in for the Google Mobile Ads (AdMob) plug-in (GoogleMobileAds.Api): no ad network here;
// the ads print what they would show. A loaded interstitial reports IsLoaded; no user closes it
// here, so OnAdClosed is never raised. The Last properties and IsShown let tests see the ads.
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

		/// <summary>The banner created last (tests read it).</summary>
		public static BannerView Last { get; private set; }

		/// <summary>Whether the banner is on screen (loading shows it, as in the SDK).</summary>
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
			Last = this;
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " loaded at " + position);
			IsShown = true;
		}

		public void Show()
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " shown");
			IsShown = true;
		}

		public void Hide()
		{
			Console.WriteLine("AdMob: banner " + adUnitId + " hidden");
			IsShown = false;
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		/// <summary>The interstitial created last (tests read it).</summary>
		public static InterstitialAd Last { get; private set; }

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			Last = this;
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
