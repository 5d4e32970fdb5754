/*
 * Fades the logo in and out through fadeState. State 1 starts the fade-in and 2 starts the
 * fade-out, while 0 waits for the running coroutine. State 3 destroys the logo canvas and makes
 * hasFinished return true. Awake keeps the canvas across scene loads and loads the menu scene
 * beneath it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LogoController : MonoBehaviour {

	private Image logo;
	private byte fadeState = 1; // 0 while a fade runs

	private Color lColor;

	private GameObject logoCanvas;
	private bool activateMenu;

	float alpha; 

	void Awake() {
		logoCanvas = GameObject.FindGameObjectWithTag ("LogoCanvas");
		logo = GetComponent<Image> ();
		lColor = logo.color;
		DontDestroyOnLoad (logoCanvas);
		Application.LoadLevel ("MainMenuScene");
	}

	void Update () {
		if (fadeState == 1) {
			fadeState = 0;
			StartCoroutine(ClearToFade(3f));
		} else if (fadeState == 2) {
			fadeState = 0;
			StartCoroutine(FadeToClear(3f));
		} else if(fadeState == 3) {
			activateMenu = true;
			Destroy(logoCanvas);
		}
	}

	private IEnumerator ClearToFade(float seconds)
	{
		while (alpha != 1.5f)
		{
			// Example: with seconds set to 3 alpha moves 1/3 per second, so reaching 1.5 takes
			// about 4.5 seconds; MoveTowards lands exactly on the target, so the loop ends.
			alpha = Mathf.MoveTowards(alpha, 1.5f, Time.deltaTime * (1 / seconds));
			lColor.a = alpha;
			logo.color = lColor;
			yield return null;
		}
		fadeState = 2;
	}
	
	private IEnumerator FadeToClear(float seconds)
	{
		while (alpha != 0)
		{
			alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime * (1 / seconds));
			lColor.a = alpha;
			logo.color = lColor;
			yield return null;
		}
		fadeState = 3;
	}

	public bool hasFinished() {
		return this.activateMenu;
	}
}
