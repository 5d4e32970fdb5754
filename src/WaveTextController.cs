/*
 * Shows the wave number banner between waves and starts each new wave. activateWaveImage raises
 * the spawner total, may raise enemy health, and blocks spawning. Update then steps fadeState
 * through a fade in, a fade out, and a finish step that refills ammo, hides the banner and
 * unblocks. The image and the text share one color, whose alpha the coroutines animate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WaveTextController : MonoBehaviour
{
    Image waveImage;
    Text waveNumber;
    /// <summary>
    /// Stays true until the first banner finishes, and the spawner waits on it.
    /// </summary>
    private bool firstPlay = true;
    private bool blocked;
    SpawnerController spawnerScript;
    EnemyHealthManager enemyHealthScript;
    AmmoManager aManager;
    BulletsController bulletsScript;
    MineCartController minecartScript;

    private float alpha;
    private Color wColor;
    /// <summary>
    /// 1 starts the fade in, 2 starts the fade out, 3 finishes the wave start, and 4 is idle.
    /// </summary>
    private byte fadeState = 1; // 0 while a fade runs


    void Awake ()
    {
        waveImage = GetComponent<Image>();
        waveNumber = GameObject.FindGameObjectWithTag("WaveNumber").GetComponent<Text>();

        // Hidden at start; Update acts only while both are enabled, so the initial fadeState of 1
        // waits for activateWaveImage.
        waveImage.enabled = false;
        waveNumber.enabled = false;

        spawnerScript = GameObject.FindGameObjectWithTag("Spawner").GetComponent<SpawnerController>();
        enemyHealthScript = GameObject.FindGameObjectWithTag("EnemyManager").GetComponent<EnemyHealthManager>();
        aManager = GameObject.FindGameObjectWithTag("AmmoManager").GetComponent<AmmoManager>();
        bulletsScript = GameObject.FindGameObjectWithTag("Bullets").GetComponent<BulletsController>();
        minecartScript = GameObject.FindGameObjectWithTag("Minecart").GetComponent<MineCartController>();

        // One color copy drives both elements, so the text's RGB also tints the image.
        wColor = waveNumber.color;
    }

    void Update ()
    {
        if (waveImage.enabled == true && waveNumber.enabled == true)
        {
            if (fadeState == 1)
            {
                // Set to 0 before the coroutine starts so later frames do not start it again; the
                // coroutine writes the next state when it ends.
                fadeState = 0;
                StartCoroutine (ClearToFade(2.0f));
            }
            else if (fadeState == 2)
            {
                fadeState = 0;
                StartCoroutine (FadeToClear(2.0f));
            }
            else if (fadeState == 3)
            {
                blocked = false;

                // Wave 1 skips the refill and the minecart reset.
                if (ScoreController.wave > 1)
                {
                    if (minecartScript.isOnRun())
                    {
                        minecartScript.resetPosition();
                    }

                    aManager.setExit(false);
                    aManager.restart();
                    aManager.setAmmo();
                    // Here the bullets bonus is true, unlike the refill PlayerController gives
                    // during play.
                    bulletsScript.setBonus(true);
                }

                waveImage.enabled = false;
                waveNumber.enabled = false;
                blocked = false;
                firstPlay = false;
                // State 4 matches no branch, so the banner stays idle until activateWaveImage sets
                // 1 again.
                fadeState = 4;
            }
        }
    }


    private IEnumerator ClearToFade (float seconds)
    {
        while (alpha != 1)
        {
            // MoveTowards lands exactly on 1, so the loop ends; with 2 seconds, alpha rises 0.5
            // per second and the fade takes about 2 seconds.
            alpha = Mathf.MoveTowards (alpha, 1, Time.deltaTime * (1 / seconds));
            wColor.a = alpha;
            waveImage.color = wColor;
            waveNumber.color = wColor;
            yield return null;
        }

        fadeState = 2;
    }


    private IEnumerator FadeToClear (float seconds)
    {
        while (alpha != 0)
        {
            // Fades out at the same rate, again about 2 seconds from an alpha of 1.
            alpha = Mathf.MoveTowards (alpha, 0, Time.deltaTime * (1 / seconds));
            wColor.a = alpha;
            waveImage.color = wColor;
            waveNumber.color = wColor;
            yield return null;
        }

        fadeState = 3;
    }


    public void activateWaveImage (int wave)
    {
        blocked = true;
        // Called after ScoreController has incremented the wave, so changeSpawnRate and sumHealth
        // see the new wave number.
        spawnerScript.setEnemiesCount (spawnerScript.getTotal() + 1);
        sumHealth();

        fadeState = 1;
        waveImage.enabled = true;
        waveNumber.enabled = true;

        // Alpha starts at 0 so the banner fades in from invisible.
        wColor.a = 0;
        alpha = 0;
        waveImage.color = wColor;
        waveNumber.color = wColor;
        waveNumber.text = string.Empty + wave;
    }


    private void sumHealth()
    {
        // Enemy starting health rises by one at waves 10, 20, 30 and so on.
        if (ScoreController.wave % 10 == 0 && ScoreController.wave > 0)
        {
            enemyHealthScript.setStartingHealth (enemyHealthScript.getStartingHealth() + 1);
        }
    }


    public bool isBlocked ()
    {
        return blocked;
    }


    public bool isFirstPlay ()
    {
        return firstPlay;
    }
}
