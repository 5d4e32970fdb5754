/*
 * Moves the camera and runs the death transition. While the player lives, it jumps once to the
 * game view after loading ends and shows the HUD. On death it plays a sound once and fades a red
 * overlay in. After a second, FadeToClear stops the first audio source, raises the camera and sets
 * blockDeadMenu, and the overlay then fades back out.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour 
{
	#region variables 

	private PlayerController playerScript;

	private AudioSource[] aSource;
	private AudioClip pClip;

	private LoadingScript loadingScript;

	private bool blockGameScene = false;

	private bool blockDeadMenu = false;
	private bool blockDeadFade = false;

	private bool blockClip = false;

	private GameObject hud;
	//colors
	private UnityEngine.UI.Image deadFade;
	/// <summary>
	/// Color.red has alpha 1, so the overlay ends opaque.
	/// </summary>
	private readonly Color mColor = Color.red;

	#endregion
	#region Unity lifecycle

	void Awake()
	{
		hud = GameObject.FindGameObjectWithTag ("HUDCanvas");
		loadingScript = GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingScript>();
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		aSource = GetComponents<AudioSource>();
		deadFade = GameObject.FindGameObjectWithTag("DeadFade").GetComponent<UnityEngine.UI.Image>();
		pClip = aSource [1].clip;

	}

	void Start()
	{
		hud.SetActive (false);
	}

	void focus()
	{
		// looking on game scene
		if (!playerScript.isDead ()) {
			if (!blockGameScene && loadingScript.isDestroyed()) {
				transform.position = new Vector3 (10, 7, 5);
				blockGameScene = true;
			} 

			if (loadingScript.isDestroyed ()) {
				hud.SetActive (true);
			}


		// looking on dead menu
		} else if (playerScript.isDead () && !blockDeadMenu) {
			//goes through red fade
			deadFade.enabled = true;
			deadFade.color = Color.Lerp (deadFade.color, mColor, 3.5f * Time.deltaTime);
			// Started on every frame until blockDeadMenu is set; the first coroutine to finish
			// sets it.
			StartCoroutine ("FadeToClear");
		}

		if (blockDeadMenu && hud != null) {
			// fade back to clear
			deadFade.color = Color.Lerp (deadFade.color, Color.clear, 3.5f * Time.deltaTime);
			// Once the overlay is nearly clear, this loads the interstitial and destroys the HUD a
			// single time; the hud null check stops this branch afterwards.
			if (deadFade.color.a < 0.1f && !blockDeadFade) {
				InterstitialController.manager.loadInterstitial();
				Destroy (hud);
				blockDeadFade = true;
			}
		}
	}

	void Update()
	{
		focus ();
		if (playerScript.isDead () && !blockClip) {
			// Plays the clip taken from the second AudioSource through the first one.
			GetComponent<AudioSource> ().PlayOneShot (pClip, 1.5f);
			blockClip = true;
		}
	}
	#endregion

	#region IEnumerators

	IEnumerator FadeToClear()
	{
		yield return new WaitForSeconds( 1.0f );
		aSource [0].Stop ();
		transform.position = new Vector3 (10, 14, 5);
		blockDeadMenu = true;
	}

	#endregion
}
