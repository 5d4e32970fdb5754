/*
 * Pauses the game by setting the time scale to zero and pausing all audio. It swaps the pause
 * button for the pause image and hides the blaze images and the ammo and score texts. Pausing is
 * refused while the player is dead or already paused. Any new touch while paused resumes the game
 * and restores those elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseController : MonoBehaviour {

	private bool paused;
	private Image pauseButton;
	private Image pauseImage;

	private PlayerController playerScript;

	private Image blazeLight;
	private Image blaze;

	private Text ammoText;
	private Text scoreText;

	private LightController lightScript;

	void Awake() {
		pauseButton = GameObject.FindGameObjectWithTag ("PauseButton").GetComponent<Image>();
		pauseImage = GameObject.FindGameObjectWithTag ("PauseImage").GetComponent<Image> ();
		playerScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		blazeLight = GameObject.FindGameObjectWithTag ("BlazeLight").GetComponent<Image> ();
		blaze = GameObject.FindGameObjectWithTag ("Blaze").GetComponent<Image> ();
		ammoText = GameObject.FindGameObjectWithTag ("AmmoText").GetComponent<Text> ();
		scoreText = GameObject.FindGameObjectWithTag ("WaveText").GetComponent<Text> ();
		lightScript = GameObject.FindGameObjectWithTag ("CenterLight").GetComponent<LightController> ();
	}

	public void pause() {
		if (!playerScript.isDead () && !paused) {
			paused = true;
			// Update still runs at a time scale of zero, so its touch check can resume the game.
			Time.timeScale = 0;
			pauseImage.enabled = true;
			pauseButton.enabled = false;
			AudioListener.pause = true;
			blaze.enabled = false;
			blazeLight.enabled = false;
			ammoText.enabled = false;
			scoreText.enabled = false;
		}
	}
	
	public void unpause() {
		paused = false;
		Time.timeScale = 1;
		pauseImage.enabled = false;
		pauseButton.enabled = true;
		AudioListener.pause = false;
		blaze.enabled = true;
		// The blaze light follows the current light state rather than its state before the pause.
		if (lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_ON) {
			blazeLight.enabled = true;
		} else blazeLight.enabled = false;
		ammoText.enabled = true;
		scoreText.enabled = true;
	}

	void Update() {
		if (paused) {
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
				unpause();
			}			
		}
	}
}
