/*
 * Moves the mine cart along a scripted track once the game fade has ended and the ammo manager's
 * prepareAmmo flag is set. Each physics step first sets the bullets' halo from the light state.
 * The step then picks a track segment by the cart's x position and sets its velocity and turn for
 * that segment. Past x 17 the cart stops, returns to its start pose and restarts the ammo manager.
 * Enemies the cart touches are passed to EnemyHealthManager.runOver as kills.
 */
using UnityEngine;

public class MineCartController : MonoBehaviour {

	private GameFade gameFadeScript;
	private AmmoManager ammoManagerScript;
	private BulletsController bulletsScript;
	private LightController lightScript;
	
	private Rigidbody body;
	private float zVelocity;
	private readonly Vector3 upEuler = new Vector3(0f, -24f, 0f);
	private Vector3 downEuler;
	private bool onRun;
	private bool clipBlocked;
	private Quaternion mRotation;
	private EnemyHealthManager enemyHealthScript;
	private Vector3 iPos;

	private AudioSource aSource;

	void Awake() {
		gameFadeScript = GameObject.FindGameObjectWithTag ("GameFade").GetComponent<GameFade> ();
		ammoManagerScript = GameObject.FindGameObjectWithTag ("AmmoManager").GetComponent<AmmoManager>();
		bulletsScript = GameObject.FindGameObjectWithTag ("Bullets").GetComponent<BulletsController> ();
		lightScript = GameObject.FindGameObjectWithTag ("CenterLight").GetComponent<LightController> ();
		enemyHealthScript = GameObject.FindGameObjectWithTag ("EnemyManager").GetComponent<EnemyHealthManager> ();
		body = GetComponent<Rigidbody>();
		zVelocity = body.velocity.z;
		mRotation = transform.rotation;
		iPos = body.transform.position;
		aSource = GetComponent<AudioSource> ();
	}
	
	void FixedUpdate () {
		// These halo rules run before the ride logic, so a segment below can override the value
		// set here in the same step.
		if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_OFF) bulletsScript.deactivateHalo();
		else {
			if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_ON
				   && this.transform.position.x > 8  && this.transform.position.x < 13) 
				bulletsScript.setHaloIntensity (1.6f);
			else if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_BLINKINGDOWN)
				bulletsScript.setHaloIntensity (0f);
			else if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_BLINKINGUP)
				bulletsScript.setHaloIntensity (1.6f);
		}
		// onRun stays true for the whole ride until the end segment, and clipBlocked lets the cart
		// sound start once per ride.
		if(!gameFadeScript.isBlocked() && ammoManagerScript.prepareAmmo) {
			onRun = true;
			if(!clipBlocked) {
				aSource.volume = 12.5f;
				aSource.Play();
				clipBlocked = true;
			}
			// First segment: the cart is pinned at height 0.39 and moves along x at 1.25 units per
			// second with no z motion.
			if(this.transform.position.x < 6.2f) {
				iPos.y = 0.39f;
				body.transform.position = new Vector3(body.transform.position.x,iPos.y, body.transform.position.z);
				body.velocity = new Vector3(1.25f,0f,0f);
				if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_ON)
					bulletsScript.setHaloIntensity (0.3f);
			}
			else if(this.transform.position.x >= 6.2f && this.transform.position.x < 11.25f) {
				if(this.transform.position.x <= 8) {
					if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_ON)
						bulletsScript.activateHalo(true, 2);
					this.downEuler = new Vector3(0f,3f,0f);
					// Each step here subtracts 0.03/32 = 0.0009375 from zVelocity, so the z speed
					// builds: after 100 steps it has dropped by about 0.094.
					zVelocity -= 0.03f/32f;
					// At a fixed step of 0.02 seconds this turns the cart 0.06 degrees of yaw per
					// step, 3 degrees per second.
					var deltaRotation = Quaternion.Euler(downEuler * Time.fixedDeltaTime);
					this.rigidbody.MoveRotation(this.rigidbody.rotation * deltaRotation);
				} else {
					zVelocity -= 0.03f/32f;
					if(this.transform.position.x > 10) {
						this.downEuler = new Vector3(0f,2.5f,0f);
						var dRotation = Quaternion.Euler(downEuler * Time.fixedDeltaTime);
						this.rigidbody.MoveRotation(this.rigidbody.rotation * dRotation);
					}
				}
				body.velocity = new Vector3(body.velocity.x, body.velocity.y, zVelocity);
			}
			else if(this.transform.position.x >= 12 && this.transform.position.x < 13) {
				// Positions from 11.25 to 12 and from 15.5 to 17 match no branch, so the cart
				// keeps its last velocity through those gaps; in this segment zVelocity is set
				// fresh to -0.1875 each step, not accumulated.
				zVelocity = 0f;
				zVelocity -= 0.1875f;
				moveUp();
				body.velocity = new Vector3(body.velocity.x, body.velocity.y,zVelocity);
			}
			else if(this.transform.position.x >= 13 && this.transform.position.x < 14.33333333f) {
				zVelocity = 0f;
				zVelocity += 0.125f;
				moveUp();
				if(lightScript.getLightInfo() == LightController.LIGHT_STATE.LIGHT_ON)
					bulletsScript.activateHalo(true, 1);
				body.velocity = new Vector3(body.velocity.x, body.velocity.y,zVelocity);
			}
			else if(this.transform.position.x >= 14.33333333f && this.transform.position.x < 15.5f) {
				zVelocity = 0f;
				zVelocity += 0.375f;
				body.velocity = new Vector3(body.velocity.x, body.velocity.y,zVelocity);
				moveUp();
			}else if(this.transform.position.x >= 17) {
				onRun = false;
				body.velocity = Vector3.zero;
				body.transform.position = new Vector3(3.33f,-1f,3.32f);
				bulletsScript.stopBullets();
				body.transform.rotation = mRotation;
				zVelocity = 0f;
				clipBlocked = false;
				ammoManagerScript.setExit(false);
				ammoManagerScript.restart();
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// Only objects tagged Enemy count, and each trigger entry scores one kill through runOver.
		if(other.gameObject.tag.Equals("Enemy")) {
			enemyHealthScript.runOver(other.gameObject);
		}
	}
	
	private void moveUp() {
		// upEuler halved gives -12 degrees of yaw per second, -0.24 per step at a 0.02 second
		// fixed step.
		var deltaRotation = Quaternion.Euler(upEuler * (0.5f * Time.fixedDeltaTime));
		this.rigidbody.MoveRotation(this.rigidbody.rotation * deltaRotation);
	}

	public bool isOnRun() {
		return this.onRun;
	}
	
	public void resetPosition() {
		body.transform.position = new Vector3 (3.33f, -1f, 3.32f);
		body.transform.rotation = mRotation;
		zVelocity = 0f;
		clipBlocked = false;
		bulletsScript.resetBullets();
	}
}
