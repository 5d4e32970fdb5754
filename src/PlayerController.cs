/*
 * Turns the player toward a touched enemy or floor point and fires the gun while ammo remains.
 * Each frame Update checks the first touch. When a tap begins outside the UI and the fade screen
 * is not blocking, a short raycast picks the target and the shot spends ammo through the ammo
 * manager. From wave 10 on, every 22nd counted shot refills the ammo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds.Api;

public class PlayerController : MonoBehaviour
{
    Rigidbody playerRigidbody;
    AmmoManager ammoManager;
    private MineCartController minecartScript;
    private bool onDead;
    private GunController gunScript;
    private GameFade gameFadeScript;
    private BulletsController bulletsScript;

    /// <summary>
    /// Counts only shots fired from wave 10 on while the minecart is not running; setExtraAmmo uses
    /// it to refill on every 22nd one.
    /// </summary>
    private int firedBullets;


    /// <summary>
    /// Finds collaborators by tag or by scene path, so each tagged object must exist when this
    /// loads; FindGameObjectWithTag returns null when no object has the tag.
    /// </summary>
    void Awake ()
    {
        onDead = false;
        ammoManager = GameObject.FindGameObjectWithTag("AmmoManager").GetComponent<AmmoManager>();
        gunScript = GameObject.Find("/Player/Luger").GetComponent<GunController>();
        gameFadeScript = GameObject.FindGameObjectWithTag("GameFade").GetComponent<GameFade>();
        minecartScript = GameObject.FindGameObjectWithTag("Minecart").GetComponent<MineCartController>();
        bulletsScript = GameObject.FindGameObjectWithTag("Bullets").GetComponent<BulletsController>();

        playerRigidbody = GetComponent<Rigidbody>();
    }
	
	
	void Update ()
    {
        turningAround();
    }


    private void turningAround ()
    {
        // Only bit 8 is set, so the raycast hits colliders on layer 8 alone.
        int terrainMask = 256;

        if (!gameFadeScript.isBlocked() && Input.touchCount > 0)
        {
            // Taps that land on a UI element are ignored, so pressing a button neither turns nor
            // fires the player.
            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                // Only the frame in which the touch starts acts, so holding a finger down fires
                // once.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    RaycastHit hit;
                    Ray rayT = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                    // The ray reaches at most 10 units.
                    if (Physics.Raycast(rayT, out hit, 10f, terrainMask))
                    {
                        if (hit.collider.tag == "Enemy" || (hit.collider.tag == "Floor" && !EventSystem.current.IsPointerOverGameObject()))
                        {
                            // With no ammo the shot is skipped, but the player still turns toward
                            // the point.
                            if (ammoManager.getAmmoCount() > 0)
                            {
                                gunScript.shoot();
                                gunScript.gunSound();
                                ammoManager.decreaseAmmo(1);

                                // Extra ammo counting starts at wave 10 and pauses while the
                                // minecart runs.
                                if (ScoreController.wave > 9 && !minecartScript.isOnRun())
                                {
                                    firedBullets++;
                                    setExtraAmmo();
                                }
                            }

                            Vector3 playerTouchPoint = hit.point - this.transform.position;
                            // Zeroing the height keeps the rotation around the vertical axis, so
                            // the player never tilts toward a point above or below.
                            playerTouchPoint.y = 0f;

                            Quaternion newPlayerRotation = Quaternion.LookRotation (playerTouchPoint);
                            playerRigidbody.MoveRotation (newPlayerRotation);
                        }
                    }
                }
            }
        }
    }

    private void setExtraAmmo()
    {
        // Refills on each 22nd counted shot, for example the 22nd and the 44th; the wave and
        // minecart checks repeat the caller's.
        if (ScoreController.wave > 9 && firedBullets % 22 == 0 && !minecartScript.isOnRun())
        {
            setBullets();
        }
    }


    private void setBullets()
    {
        // Runs the same refill sequence as WaveTextController after a wave banner, but passes
        // false for the bullets bonus.
        ammoManager.setExit(false);
        ammoManager.restart();
        ammoManager.setAmmo();
        bulletsScript.setBonus(false);
    }


    public bool isDead ()
    {
        return onDead;
    }


    public void setDead (bool dead)
    {
        onDead = dead;
    }
}
