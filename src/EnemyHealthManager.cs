/*
 * Handles enemy kills. Each frame it reads the first touch and casts a ray from the main camera
 * into the scene. If the ray hits an enemy while ammo remains, it deals one point of damage. The
 * enemy is then either pushed back or, once its health reaches zero, scored, given its death sound
 * and animation, and destroyed shortly after. runOver runs the same kill sequence for enemies
 * reached by other means, with no health check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class EnemyHealthManager : MonoBehaviour {

	private ScoreController scoreScript;
	private AmmoManager ammoManager;

	public int startingHealth = 1;

	void Awake () {
		scoreScript = GameObject.FindGameObjectWithTag ("WaveText").GetComponent<ScoreController> ();
		ammoManager = GameObject.FindGameObjectWithTag ("AmmoManager").GetComponent<AmmoManager> ();
	}

	void Update () {
		checkBullet ();
	}

	void checkBullet() {
		if (Input.touchCount > 0) {
			// Touches that start over a UI element are ignored, so pressing an on-screen button
			// does not also hit an enemy behind it.
			if(! EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
				if(Input.GetTouch(0).phase == TouchPhase.Began) {
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
					if(Physics.Raycast (ray, out hit)) {
						if(hit.collider.tag == "Enemy") {
							// The ammo count only gates the hit here; nothing in this method
							// lowers it.
							if(ammoManager.getAmmoCount() > 0) {
								BoxCollider mBC = hit.collider.GetComponent<BoxCollider>();
								EnemyController enemyScript = hit.collider.GetComponent<EnemyController>();
								if (enemyScript != null && mBC != null) {
									enemyScript.takeDamage (1);
									if(enemyScript.getCurrentHealth() == 0) {
										scoreScript.setEnemiesKilled(1);
										scoreScript.SumWave();
										AudioSource enemyAudio = hit.collider.gameObject.GetComponent<AudioSource>();
										enemyAudio.Stop();
										enemyAudio.Play();
										// Disabling the collider at once keeps further raycasts
										// and triggers from hitting the dying enemy during the 0.3
										// second wait before SetDead destroys it.
										mBC.enabled = false;
										hit.collider.gameObject.GetComponent<Animator>().SetBool("Die",true);
										StartCoroutine(SetDead(hit.collider.gameObject));
									}
									else enemyScript.pushEnemy();
								}	
							}
						}
					}
				}
			}
		}
	}

	public void runOver(GameObject enemy) {
		scoreScript.setEnemiesKilled (1);
		scoreScript.SumWave ();
		AudioSource enemyAudio = enemy.GetComponent<AudioSource>();
		enemyAudio.Stop();
		enemyAudio.Play();
		enemy.GetComponent<BoxCollider>().enabled = false;
		enemy.GetComponent<Animator>().SetBool("Die",true);
		StartCoroutine (SetDead (enemy));
	}
	
	public int getStartingHealth() {
		return this.startingHealth;
	}
	
	public void setStartingHealth(int health) {
		this.startingHealth = health;
	}

	private IEnumerator SetDead(GameObject enemy) {
		yield return new WaitForSeconds (0.3f);
		Destroy (enemy);
	}

}
