/*
 * Drives a flickering light. checkInput turns it on and starts a random countdown, and Update
 * eases or snaps the intensity to 1.2. Near the end of the countdown the light blinks between 0
 * and 1.2 after random short delays. When the countdown runs out, the state becomes LIGHT_OFF and
 * the light settles dim at 0.4 with a range of 2. fBlocked ignores new presses until blinking
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class LightController : MonoBehaviour {

	public enum LIGHT_STATE { LIGHT_ON, LIGHT_OFF, LIGHT_BLINKINGDOWN, LIGHT_BLINKINGUP};

	public readonly float lightSmooth = 2.0f;

	private Light mLight;
	private LIGHT_STATE lightInfo;
	private Image blazeLight;

	private bool turnOn;
	private bool cutOff;
	private bool fBlocked;
	private bool firstTouch;
	private bool firstTouched;

	private float countdown;
	private float difference;

	void Awake() {
		blazeLight = GameObject.FindGameObjectWithTag ("BlazeLight").GetComponent<Image>();
		mLight = GetComponent<Light> ();
		lightInfo = LIGHT_STATE.LIGHT_OFF;
	}

	void Update () {
		changeLight ();
	}

	public void checkInput() {
		if(!fBlocked) {
			// Only the very first activation sets firstTouch, so only that one fades in gradually;
			// later ones jump straight to 1.2.
			if(!firstTouched) {
				firstTouch = true;
				firstTouched = true;
			}
			lightInfo = LIGHT_STATE.LIGHT_ON;
			blazeLight.enabled = true;
			fBlocked = true;
			setCountdown();
			turnOn = true;
			cutOff = true; 
			mLight.range = 8.5f;
		}
	}

	private void changeLight() {
		if (turnOn) {
			if(firstTouch) mLight.intensity = Mathf.Lerp(mLight.intensity,1.2f,lightSmooth * Time.deltaTime);
			else mLight.intensity = 1.2f;
		} 
		if (cutOff) {
			countdown -= Time.deltaTime;
			// Example: a countdown of 9 gives a difference of 3, so blinking runs while between 3
			// and 0.1 seconds remain; clearing fBlocked here lets checkInput restart the light
			// during that stretch.
			if(countdown < difference && countdown > 0.1f) {
				firstTouch = false;
				turnOn = false;
				if(mLight.intensity >= 1.19f) {
					lightInfo = LIGHT_STATE.LIGHT_BLINKINGUP;
					StartCoroutine(ChangeIntensity(0f));
				}
				else if(mLight.intensity == 0f) {
					lightInfo = LIGHT_STATE.LIGHT_BLINKINGDOWN;
					StartCoroutine(ChangeIntensity(1.2f));
				}
				blazeLight.enabled = false;
				fBlocked = false;
			}
			else if(countdown <= 0.0f) {
				cutOff = false;
				lightInfo = LIGHT_STATE.LIGHT_OFF;
			}
		} 
		else if(!cutOff && !turnOn) {
			mLight.intensity = 0.4f;
			mLight.range = 2f;
		}
	}

	public LIGHT_STATE getLightInfo() {
		return lightInfo;
	}

	private void setCountdown() {
		countdown = Random.Range (4f, 12f);
		difference = countdown / 3f;
	}

	private IEnumerator ChangeIntensity(float intensity) {
		yield return new WaitForSeconds (Random.Range(0.1f,0.5f));
		mLight.intensity = intensity;
	}
}
