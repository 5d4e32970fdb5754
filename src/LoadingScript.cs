/*
 * Keeps a loading object alive across the scene change for mTime seconds. After about a third of a
 * second it destroys the banner ad and resets and reloads the interstitial if one is tagged. It
 * then loads the game scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
	
	public float mTime;

	private bool loadingDestroyed;
	private GameObject interstitial;

	void Awake() {
		interstitial = GameObject.FindGameObjectWithTag ("AdmobInterstitial");
		StartCoroutine ("DestroyLoading");
		StartCoroutine ("LoadGameAssets");
		DontDestroyOnLoad (this.gameObject);
	}

	private IEnumerator DestroyLoading() {
		yield return new WaitForSeconds (mTime);
		loadingDestroyed = true;
		Destroy (this.gameObject);
	}

	private IEnumerator LoadGameAssets() {
		yield return new WaitForSeconds (0.333333f);
		AdmobController.instance.destroyAd ();
		// The static manager is used only when the tagged interstitial object was found in Awake.
		if(interstitial != null) {
			InterstitialController.manager.destroy ();
			InterstitialController.manager.loadAgain ();
		}
		Application.LoadLevel ("GameScene");
	}
	
	public bool isDestroyed() {
		return this.loadingDestroyed;
	}

}
