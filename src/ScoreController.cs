/*
 * Tracks the current wave, which is shown as the score, and saves the high score. The wave is
 * static so that other scripts can read it. SumWave advances it once the kills match the spawner's
 * total. When the player dies, the wave is saved as the high score and this object removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    private Text scoreText;
    private PlayerController playerScript;
    private WaveTextController waveTextScript;
    private SpawnerController spawnerScript;
    /// <summary>
    /// Reset to 1 on every Awake, so a reloaded scene starts again from wave 1.
    /// </summary>
    public static int wave;
    private int highScore;
    private int enemiesKilled;

    void Awake ()
    {
        wave = 1;
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        waveTextScript = GameObject.FindGameObjectWithTag("WaveImage").GetComponent<WaveTextController>();
        spawnerScript = GameObject.FindGameObjectWithTag("Spawner").GetComponent<SpawnerController>();
        scoreText = GetComponent<Text>();
    }


    void Update ()
    {
        checkState();
        checkScore();
    }


    public void SumWave()
    {
        // Needs an exact match: kills arrive through setEnemiesKilled, and the counter resets to
        // zero only here.
        if (enemiesKilled == spawnerScript.getTotal())
        {
            wave++;
            // The banner call raises the spawner total by one, so wave 2 needs 22 kills after the
            // 21 of wave 1.
            waveTextScript.activateWaveImage(wave);
            enemiesKilled = 0;
        }
    }


    private void checkScore()
    {
        scoreText.text = string.Empty + wave;
    }


    private void checkState()
    {
        if (playerScript.isDead())
        {
            putFinalScore(wave);
            // Destroying the object stops Update, so the final score is written once.
            Object.DestroyObject(this.gameObject);
        }
    }


    private void putFinalScore(int wave)
    {
        if (PlayerPrefs.HasKey("highScore"))
        {
            if (wave > PlayerPrefs.GetInt("highScore"))
            {
                // Clears every stored preference, not just the old high score, before writing the
                // new one.
                PlayerPrefs.DeleteAll();

                PlayerPrefs.SetInt("highScore", wave);
                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayerPrefs.SetInt("highScore", wave);
            PlayerPrefs.Save();
        }
    }


    public void setEnemiesKilled(int enemiesKilled)
    {
        // Adds to the running count instead of replacing it.
        this.enemiesKilled += enemiesKilled;
    }
}
