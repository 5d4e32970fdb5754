/*
 * Keeps a single persistent owner of a bottom banner ad. Awake builds the banner and its request,
 * and Start loads it hidden. Other scripts then show, hide or destroy it through the static
 * instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobController : MonoBehaviour 
{
	#region Unity lifecycle
	BannerView bannerView;
	AdRequest adRequest;
	
	public static AdmobController instance;
	
	void Awake()
	{
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
			return;
		}

		bannerView = new BannerView ("ca-app-pub-0000000000000000/0000000000", AdSize.IABBanner, AdPosition.Bottom);
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		adRequest = new AdRequest.Builder ().Build ();
	}

	void Start()
	{
		bannerView.LoadAd(adRequest);
		bannerView.Hide ();
	}

	public void loadAgain()
	{
		adRequest = new AdRequest.Builder ().Build ();
		bannerView.LoadAd(adRequest);
		bannerView.Show ();
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Every failed load builds a fresh request, loads again and shows the banner, even if it
		// had been hidden.
		loadAgain();
	}


	public void hideAd()
	{
		bannerView.Hide ();
	}

	public void showAd()
	{
		bannerView.Show ();
	}

	// Releases the banner and makes a fresh one, for loadAgain to load.
	public void destroyAd()
	{
		bannerView.Destroy ();
		bannerView = new BannerView ("ca-app-pub-0000000000000000/0000000000", AdSize.IABBanner, AdPosition.Bottom);
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
	}

	#endregion
}
