/*
 * Holds the ammo count and gates the ammo pickup. setAmmo activates the pickup at most once until
 * setExit(false) clears the exit flag, and raises prepareAmmo so BulletsController follows the
 * minecart. The bonus amount is the spawner total times the enemies' starting health.
 */
using UnityEngine;

public class AmmoManager : MonoBehaviour 
{
	#region variables

	private int ammoCount = 33;
	public bool prepareAmmo; 

	private GameFade gameFadeScript;
	private BulletsController bulletsScript;
	private EnemyHealthManager enemyHealthScript;
	private SpawnerController spawnerScript;
	private bool exit;
	
	#endregion
	#region unity lifecycle

	void Awake()
	{
		gameFadeScript = GameObject.FindGameObjectWithTag ("GameFade").GetComponent<GameFade> ();
		bulletsScript = GameObject.FindGameObjectWithTag ("Bullets").GetComponent<BulletsController> ();
		enemyHealthScript = GameObject.FindGameObjectWithTag ("EnemyManager").GetComponent<EnemyHealthManager> ();
		spawnerScript = GameObject.FindGameObjectWithTag ("Spawner").GetComponent<SpawnerController> ();
	}

	#endregion
	#region methods

	public void setAmmo()
	{
		// Needs an unblocked fade, no pickup already out, and a wave above 1.
		if (!gameFadeScript.isBlocked () && !exit && ScoreController.wave > 1) {
			prepareAmmo = true;
			exit = true;
			bulletsScript.activateBullets ();
		}
	}

	public void setExit(bool exit)
	{
		this.exit = exit;
	}

	public bool getExit()
	{
		return exit;
	}

	public void restart()
	{
		prepareAmmo = false;
	}

	public void increaseAmmo(int ammoCount)
	{
		this.ammoCount += ammoCount;
	}

	public void increaseAmmo()
	{
		// If getTotal returns 4 and getStartingHealth returns 3, this adds 12.
		ammoCount += spawnerScript.getTotal () * enemyHealthScript.getStartingHealth ();
	}

	public void decreaseAmmo(int ammoCount)
	{
		// No floor here; grabAmmo never passes more than the current count, so the count stops at
		// zero.
		this.ammoCount -= ammoCount;
	}

	public void decreaseAmmo()
	{
		ammoCount -= spawnerScript.getTotal () * enemyHealthScript.getStartingHealth ();
	}

	public int getAmmoCount()
	{
		return ammoCount;
	}

	public int getBonusCount()
	{
		return spawnerScript.getTotal () * enemyHealthScript.getStartingHealth ();
	}


	#endregion
}
