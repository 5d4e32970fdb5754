// Stand-in for the ads SDK (GoogleMobileAds.Api): no network and no ads service here. Loads succeed at
// once and never fail by themselves; each change prints one line. A destroyed ad is released: it loads
// and shows nothing more.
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
		bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) => Say("made");

		void Say(string change) { if (!destroyed) Console.WriteLine("ads: banner " + change); }

		public void LoadAd(AdRequest request) => Say("loaded");
		public void Show() => Say("shown");
		public void Hide() => Say("hidden");
		public void Destroy()
		{
			Say("destroyed");
			destroyed = true;
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler AdClosed;
		bool loaded, destroyed;

		public InterstitialAd(string adUnitId) => Console.WriteLine("ads: interstitial made");

		public void LoadAd(AdRequest request)
		{
			if (destroyed) return;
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
			destroyed = true;
			Console.WriteLine("ads: interstitial destroyed");
		}
	}
}
