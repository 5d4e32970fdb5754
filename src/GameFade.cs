/*
 * Fades a full-screen image out once the main camera reaches a fixed position, then shows the
 * first wave image and removes itself and the button-sound object; isBlocked stays true until
 * then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameFade : MonoBehaviour {

	private readonly Vector3 position = new Vector3(10,7,5);

	private Image fadeImage;
	private GameObject mCamera;
	private WaveTextController waveTextScript;
	private bool blocked;
	private bool fading;

	private Color fadeColor;

	void Awake() {
		blocked = true;
		mCamera = GameObject.FindGameObjectWithTag("MainCamera");
		waveTextScript = GameObject.FindGameObjectWithTag ("WaveImage").GetComponent<WaveTextController>();
		fadeImage = GetComponent<Image>();
		fadeColor = fadeImage.color;
	}

	private IEnumerator Fade() {
		// With a step of 0.0055555 the fade spans about 180 frames, and the cleanup branch fires
		// once alpha is 0.01 or less.
		for(float f = 1f; f >= 0; f -= 0.0055555f) {
			fadeColor.a = f;
			fadeImage.color = fadeColor;

			if (fadeColor.a <= 0.01f) {
				waveTextScript.activateWaveImage (1);
				blocked = false;
				Destroy(this.gameObject);
				Destroy(GameObject.FindGameObjectWithTag("ButtonSound"));
			}
			yield return null;
		}
	}

	void Update() {
		// fading makes the coroutine start only once while the camera stays there.
		if(mCamera.transform.position == position && !fading) {
			fading = true;
			StartCoroutine("Fade");
		}
	}
	
	public bool isBlocked() {
		return blocked;
	}
}
