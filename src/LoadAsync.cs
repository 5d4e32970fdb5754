/*
 * Hides the menu canvas until the logo reports its fade is finished, or at once if no logo exists,
 * then shows the menu and destroys itself.
 */
using UnityEngine;

public class LoadAsync : MonoBehaviour {

	private LogoController logoScript;
	private GameObject logo;
	private GameObject canvasMenu;

	void Awake() {
		logo = GameObject.FindGameObjectWithTag ("Logo");
		if (logo != null) 
			logoScript = logo.GetComponent<LogoController> ();
		canvasMenu = GameObject.FindGameObjectWithTag ("CanvasMenu");
	}

	void Start () {
		canvasMenu.SetActive (false);
	}

	void Update() {
		if (logo != null) {
			if(logoScript.hasFinished()) {
				canvasMenu.SetActive(true);
				Destroy(this.gameObject);
			}
		} else { 
			canvasMenu.SetActive (true);
			Destroy(this.gameObject);
		}
	}
}
