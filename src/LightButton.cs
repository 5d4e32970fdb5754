/*
 * Forwards a UI button press to the LightController on the object tagged CenterLight.
 */
using UnityEngine;

public class LightButton : MonoBehaviour {

	private LightController lightControllerScript;
	
	void Awake() {
		lightControllerScript = GameObject.FindGameObjectWithTag ("CenterLight").GetComponent<LightController> ();
	}

	public void activateLight() {
		lightControllerScript.checkInput ();
	}
}
