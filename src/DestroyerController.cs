/*
 * Tears down the game scene once the player is dead. Every frame while the player is dead, it
 * destroys all enemies and each tagged gameplay object, leaving the camera, fade and menu objects
 * in place.
 */
using UnityEngine;

public class DestroyerController : MonoBehaviour 
{
	#region variables

	private PlayerController playerScript;

	#endregion
	#region Unity lifecycle
	void Awake()
	{
		playerScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
	}
	#endregion

	void Update()
	{
		if (playerScript.isDead ()) {
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) 
			{
				// Unity destroys objects at the end of the frame, so other scripts still see them
				// during the current frame.
				DestroyObject (enemy);
			}

			Destroy (GameObject.FindGameObjectWithTag("Player"));
			Destroy (GameObject.FindGameObjectWithTag("PauseButton"));
			Destroy (GameObject.FindGameObjectWithTag("Cave"));
			Destroy (GameObject.FindGameObjectWithTag("Minecart"));
			Destroy (GameObject.FindGameObjectWithTag("Bullets"));
			Destroy (GameObject.FindGameObjectWithTag("CenterLight"));
			Destroy (GameObject.FindGameObjectWithTag("AmmoManager"));
			Destroy (GameObject.FindGameObjectWithTag("EnemyManager"));
			Destroy (GameObject.FindGameObjectWithTag("Spawner"));
			Destroy (GameObject.FindGameObjectWithTag("AmmoText"));
			Destroy (GameObject.FindGameObjectWithTag("Blaze"));
			Destroy (GameObject.FindGameObjectWithTag("BlazeLight"));
		}
	}
}
