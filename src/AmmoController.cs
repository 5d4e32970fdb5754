/*
 * Copies the ammo count from the tagged AmmoManager into the tagged UI text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoController : MonoBehaviour 
{ 
	#region variables

	private Text ammo;
	private AmmoManager ammoManager; 

	#endregion
	#region Unity lifecycle

	void Awake()
	{
		// Both tagged objects must exist when Awake runs, or these lookups throw.
		ammo = GameObject.FindGameObjectWithTag ("AmmoText").GetComponent<Text> ();
		ammoManager = GameObject.FindGameObjectWithTag ("AmmoManager").GetComponent<AmmoManager>();
	}

	void Update()
	{
		checkAmmo ();
	}
	#endregion
	#region methods 

	void checkAmmo()
	{
		ammo.text = "Ammo: " + ammoManager.getAmmoCount ();   
	}

	#endregion
}
