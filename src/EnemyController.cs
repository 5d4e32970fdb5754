/*
 * Moves one zombie toward the player each physics step until the player dies, holds its health,
 * and marks the player dead on contact. pushEnemy briefly reverses its movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour 
{	
	#region variables

	public byte speed = 2; 	
	private Transform mPlayer; 
	private Transform zombie;
	private PlayerController playerScript;
	private bool onPush;
	private int currentHealth;

	public int magnitud = 15;
	private Rigidbody body;

	#endregion
	#region unity lifecycle

	void Awake()
	{
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

		mPlayer = GameObject.FindGameObjectWithTag("Player").transform;
		body = GetComponent<Rigidbody> ();
		zombie = body.transform;
	}
	void Start()
	{
		// Read in Start, so each zombie takes the starting health that is current when it spawns.
		currentHealth = GameObject.FindGameObjectWithTag ("EnemyManager").GetComponent<EnemyHealthManager> ().getStartingHealth ();
	}

	void FixedUpdate()
	{
		moveEnemy ();
	}
	#endregion
	#region methods

	void moveEnemy()
	{
		if (!playerScript.isDead ()) {

			Vector3 direction = (mPlayer.position - zombie.position).normalized;		
			Quaternion targetRotation = Quaternion.LookRotation (direction);		
			// Turns 3 × step of the way toward the player per step, about 6% at a 0.02 s step.
			body.rotation = Quaternion.Slerp (zombie.rotation, targetRotation, 3 * Time.fixedDeltaTime);

			if (!onPush) {
				body.MovePosition (body.position + zombie.forward * speed * Time.fixedDeltaTime);
			} else {
				// During a push it backs off at triple speed: with speed 2, that is 6 units/s for
				// 0.15 s, about 0.9 units.
				body.MovePosition (body.position + (-zombie.forward) * (speed * 3) * Time.fixedDeltaTime);
			}	
			
		}
	}

	public void takeDamage(int amount)
	{
		// No floor, so health can fall below zero.
		currentHealth = currentHealth - amount ;	
	}

	public int getCurrentHealth()
	{
		return currentHealth;
	}

	public void pushEnemy()
	{
		onPush = true;
		StartCoroutine ("Push");
	}

	public void rotate(Quaternion rotation)
	{
		transform.rotation = rotation;
	}

	#endregion
	#region colliders

	void OnCollisionEnter (Collision cInfo)
	{
		// Matches the collided object's name, not its tag.
		if (cInfo.collider.gameObject.name == "Player") {
			playerScript.setDead (true);
		} 
	}

	#endregion
	#region IEnumerators

	IEnumerator Push()
	{
		yield return new WaitForSeconds (0.15f);
		onPush = false;
	}

	#endregion
}
