// Stand-in for the ads SDK (GoogleMobileAds.Api): no network and no ads service here. Loads succeed at
// once and never fail by themselves; each change prints one line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize IABBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class BannerView
	{
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) => Console.WriteLine("ads: banner loaded");
		public void Show() => Console.WriteLine("ads: banner shown");
		public void Hide() => Console.WriteLine("ads: banner hidden");
		public void Destroy() => Console.WriteLine("ads: banner destroyed");
	}

	public class InterstitialAd
	{
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler AdClosed;
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine("ads: interstitial loaded");
		}

		public bool IsLoaded() => loaded;

		// Nobody here closes it, so it closes at once.
		public void Show()
		{
			loaded = false;
			Console.WriteLine("ads: interstitial shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
			Console.WriteLine("ads: interstitial destroyed");
		}
	}
}
