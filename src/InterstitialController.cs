/*
 * Keeps one interstitial ad object alive across scenes: the first instance survives scene loads
 * and any later copy destroys itself. The ad loads at start and reloads after any load failure. It
 * is shown on any frame where it is loaded and show is set, and closing it sets a flag that others
 * can poll.
 */
using UnityEngine;
using System;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class InterstitialController : MonoBehaviour {

	private InterstitialAd interstitial;
	private AdRequest request;

	private bool closed;
	
	public static InterstitialController manager;

	private bool show;

	void Awake () {
		if (manager == null) {
			DontDestroyOnLoad(this.gameObject);
			manager = this;
		}
		else if(manager != this) { Destroy(gameObject); return; }

		interstitial = new InterstitialAd ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");

		interstitial.AdFailedToLoad += HandleAdFailedToLoad;
		interstitial.AdClosed += HandleAdClosed;

		request = new AdRequest.Builder ().Build ();
	}

	void Start () {
		interstitial.LoadAd (request);
	}

	void Update() {
		// Show does not clear show, so the flag stays set until setShow changes it.
		if (interstitial.IsLoaded () && show)
			interstitial.Show ();
	}

	public void loadInterstitial() {
		show = true;
	}

	// Releases the ad and makes a fresh one, for loadAgain to load.
	public void destroy() {
		interstitial.Destroy ();
		interstitial = new InterstitialAd ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		interstitial.AdFailedToLoad += HandleAdFailedToLoad;
		interstitial.AdClosed += HandleAdClosed;
	}

	public void loadAgain() {
		request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{

		// A failed load is retried at once with a new request.
		loadAgain ();
	}

	public void HandleAdClosed(object sender, EventArgs args) {
		closed = true;
	}

	public bool isClosed() {
		return this.closed;
	}

	public void setShow(bool show) {
		this.show = show;
	}
}
