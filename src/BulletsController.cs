/*
 * Drives the flashing ammo pickup that rides the minecart. While AmmoManager.prepareAmmo is set,
 * FixedUpdate moves it onto the minecart and alternates its light between red and green. A touch
 * that raycasts onto a Bullets collider takes ammo if the light is red and gives ammo if it is
 * green, in bonus amounts after setBonus(true). The touch then hides the object until
 * activateBullets runs again.
 */
using UnityEngine;
using System.Collections;

public class BulletsController : MonoBehaviour 
{
	#region variables
	private int haloColor;

	private AmmoManager aManager;
	private LightController lightController;
	private Rigidbody minecartBody, body;
	private Quaternion mRotation;
	private Light mLight;
	private bool locked, lowerIntensity, higherIntensity, deactivated, bonus;
	/// <summary>
	/// The pickup starts red; stopBullets and resetBullets set this to false, so later cycles start
	/// green.
	/// </summary>
	private bool red = true;

	#endregion
	#region unity lifecycle

	void Awake()
	{
		mLight = GetComponent<Light> ();

		body = GetComponent<Rigidbody> ();	
		minecartBody = GameObject.FindGameObjectWithTag ("Minecart").GetComponent<Rigidbody> ();

		aManager = GameObject.FindGameObjectWithTag ("AmmoManager").GetComponent<AmmoManager> ();
		lightController = GameObject.FindGameObjectWithTag ("CenterLight").GetComponent<LightController> ();

		mRotation = transform.rotation;
		light.intensity = 0;
	}

	void Start()
	{
		// Hidden until AmmoManager.setAmmo calls activateBullets.
		gameObject.SetActive (false);
	}

	void Update()
	{
		grabAmmo ();	
	}

	void FixedUpdate()
	{
		moving ();
		changeHaloIntensity ();

	}

	#endregion
	#region methods

	void grabAmmo()
	{
		// deactivated blocks further grabs after one hit until activateBullets clears it.
		if (!deactivated && Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {		
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay (touch.position);
					if (Physics.Raycast (ray, out hit) && hit.collider.tag == "Bullets") {
						// subtract or add ammo depending on the bullets color
						if (mLight.color == Color.red) {
							if (!bonus) {
								// if current ammo is lower than 11 substract current ammo, else substract 11
								if (aManager.getAmmoCount () < 11)
									aManager.decreaseAmmo (aManager.getAmmoCount ());
								else
									aManager.decreaseAmmo (11);
							} else {
								// The same floor at zero applies to the bonus amount: with 5 ammo
								// and a bonus of 12, only 5 is taken.
								if (aManager.getAmmoCount () < aManager.getBonusCount () )
									aManager.decreaseAmmo (aManager.getAmmoCount ());
								else
									aManager.decreaseAmmo ();
							}
							
						} else {
							if (bonus) 
								aManager.increaseAmmo ();
							else 
								aManager.increaseAmmo (11);
						}

						gameObject.SetActive (false);		
						locked = false;
						deactivated = true;
					}
				}
			}
		}
	}

	void moving()
	{
		if (aManager.prepareAmmo) {	
			body.MovePosition (new Vector3 (minecartBody.transform.position.x, 0.8f, minecartBody.transform.position.z));	
			body.rotation = minecartBody.rotation;
			
			// locked stops a new flash being scheduled every physics step. Unlock flips red and
			// clears locked after the delay, so the colour alternates every 0.5 s, or every 0.4 s
			// from wave 10.
			if (!locked) {	
				if (ScoreController.wave < 10)
					changeHaloColor (0.5f);		
				else
					changeHaloColor (0.4f);				
			}
		}
	}


	public void stopBullets()
	{
		body.transform.position = new Vector3(3.33f, 0.8f, 3.28f);
		body.rotation = mRotation;
		locked = false;
		lowerIntensity = false;
		higherIntensity = false;
		red = false;
		gameObject.SetActive (false);
	}

	public void activateBullets()
	{
		gameObject.SetActive (true);
		deactivated = false;
	}

	public void deactivateHalo()
	{
		light.enabled = false;
	}

	public void setBonus(bool bonus)
	{
		this.bonus = bonus;
	}

	public void activateHalo(bool lerp, byte direction)
	{
		// Acts only when getLightInfo returns 0. Direction 1 fades the halo out, 2 fades it in,
		// and any other value just turns it on.
		if (lightController.getLightInfo () == 0) {
			if (lerp && direction == 1) {		
				lowerIntensity = true;
				
			} else if (lerp && direction == 2) {	
				higherIntensity = true;
				
			}		
			light.enabled = true;
		}
	} 

	public void setHaloIntensity(float intensity)
	{
		light.enabled = true;
		light.intensity = intensity;
	}

	void changeHaloIntensity()
	{
		if (lowerIntensity) {
			// Moves a fraction of the remaining gap each step: at a 0.02 s step, 2.5% of the way
			// toward 0.
			light.intensity = Mathf.Lerp (light.intensity, 0, 1.25f * Time.deltaTime);

		} else if (higherIntensity) {

			light.intensity = Mathf.Lerp (light.intensity, 1.6f, 0.5f * Time.deltaTime);

		} 
	} 

	void changeHaloColor(float seconds)
	{
		if (red)
			mLight.color = Color.red;						
		else  
			mLight.color = Color.green;

		StartCoroutine ( Unlock (seconds));
		locked = true;
	}

	IEnumerator Unlock(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		red = !red;
		locked = false;
	}


	/// <summary>
	/// The same reset as stopBullets, but it leaves the object active.
	/// </summary>
	public void resetBullets()
	{
		body.transform.position = new Vector3(3.33f, 0.8f, 3.28f);
		body.rotation = mRotation;
		locked = false;
		lowerIntensity = false;
		higherIntensity = false;
		red = false;
	}

	#endregion

}
