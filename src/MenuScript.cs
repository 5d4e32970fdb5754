/*
 * Runs the main menu. Buttons store a pending choice in level, and WindowDisplayed blocks further
 * choices. Update acts on that choice while neither panel is open. Play waits for the play
 * button's scale to equal one, then hides the banner and loads the loading scene. Credits and
 * tutorial fade their button to white and then open their panel. The static firstInstance shows
 * the banner on the first menu visit and reloads it on later visits.
 */
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class MenuScript : MonoBehaviour {

	private GameObject credits;
	private GameObject tutorial;
	private GameObject interstitial;

	private static bool firstInstance = true;

	private bool WindowDisplayed = false;

	private RectTransform pRect;

	private Image bCredits;
	private Image bTutorial;

	private bool deactivate;

	private AudioSource aSource;

	private string level = string.Empty;

	void Awake() {
		aSource = GetComponent<AudioSource> ();
		credits = GameObject.FindGameObjectWithTag ("PanelCredits");
		tutorial = GameObject.FindGameObjectWithTag ("PanelTutorial");
		credits.SetActive (false);
		tutorial.SetActive (false);
		pRect = GameObject.FindGameObjectWithTag ("PlayButton").GetComponent<RectTransform>();
		bCredits = GameObject.FindGameObjectWithTag ("CreditsButton").GetComponent<Image>();
		bTutorial = GameObject.FindGameObjectWithTag ("TutorialButton").GetComponent<Image>();
	}

	void Start() {
		aSource.Play ();
		if (firstInstance) {
			AdmobController.instance.showAd ();
		} else {
			AdmobController.instance.loadAgain ();
		}
	}

	void Update () {
		if (Input.GetKey ("escape")) { 
			Application.Quit ();
		}
		// While a panel is open the switch is skipped, so the open panel's choice is not processed
		// again until OnClose clears level.
		if (! credits.activeInHierarchy && ! tutorial.activeInHierarchy)
			deactivate = false;
		else deactivate = true;
		if (! deactivate) {
			switch (level) {
				case "LoadingScene":
					if (checkScale (pRect)) {
						aSource.Stop ();
						AdmobController.instance.hideAd ();
						// Clearing firstInstance makes the next menu visit reload the banner
						// instead of showing it.
						firstInstance = false;
						Application.LoadLevel (level);
					}
					break;
				case "Credits":
					changeColor (bCredits, "Magenta");
					break;
				case "Tutorial":
					changeColor (bTutorial, "Grey");
					break;
			}
		}
		
	}

	private bool checkScale(RectTransform rt) {
		if(rt.localScale == Vector3.one) return true;
		return false;
	}

	private void changeColor(Image image, string color) {
		if(color.Equals("Magenta")) {
			// With a factor of 100 times deltaTime, any frame of 0.01 seconds or longer gives a
			// factor of at least 1, which Color.Lerp clamps, so white is reached in that frame.
			image.color = Color.Lerp(image.color,Color.white,100f * Time.deltaTime);
			if(image.color == Color.white)
				credits.SetActive(true);
		} else {
			image.color = Color.Lerp(image.color,Color.white,100f * Time.deltaTime);
			if(image.color == Color.white)
				tutorial.SetActive(true);
		}
	}

	public void OnClickPlay() {
		if(!WindowDisplayed) {
			WindowDisplayed = true;
			// The tagged button-sound object survives the scene load; GameFade destroys it when
			// its fade ends.
			DontDestroyOnLoad(GameObject.FindGameObjectWithTag("ButtonSound"));
			level = "LoadingScene";
		}
	}

	public void OnClickTutorial() {
		if(!WindowDisplayed) {
			WindowDisplayed = true;
			bTutorial.color = Color.grey;
			level = "Tutorial";
		}
	}

	public void OnClickCredits() {
		if(!WindowDisplayed) {
			WindowDisplayed = true;
			bCredits.color = Color.magenta;
			level = "Credits";
		}
	}

	public void OnClose(string panelName) {
		level = string.Empty;
		WindowDisplayed = false;
		// Only the exact names "credits" and "tutorial" hide a panel; any other name just clears
		// the pending choice.
		if (panelName.Equals ("credits"))
			credits.SetActive (false);
		else if(panelName.Equals ("tutorial")) 
			tutorial.SetActive (false);
	}

	public void OnClickLogo() {
		// The link opens only while no choice is pending.
		if(!WindowDisplayed)
			Application.OpenURL ("http://renmevia.com/");
	}
}
