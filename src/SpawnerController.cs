/*
 * Spawns enemies on a repeating timer at random spots along four edges of the play area.
 * enemiesCount holds how many are still to spawn in this wave. Spawning waits while the fade or
 * the wave banner blocks, and until the first banner ends. setEnemiesCount starts a new wave and,
 * at set waves, speeds up the timer.
 */
using UnityEngine;

public class SpawnerController : MonoBehaviour
{
    public GameObject[] enemyPrefabs;
    private GameFade gameFadeScript;
    private WaveTextController waveTextScript;

    private int enemiesCount;
    private Vector3 spawnPoint;
    private Vector3 cmpSpawn;

    public float minSpawnTime; 
    public float maxSpawnTime;

    private bool spawnerActive;
    /// <summary>
    /// Wave 1 spawns 21 enemies; each wave banner adds one.
    /// </summary>
    private int totalEnemies = 21;


    void Awake ()
    {
        gameFadeScript = GameObject.FindGameObjectWithTag("GameFade").GetComponent<GameFade>();
        waveTextScript = GameObject.FindGameObjectWithTag("WaveImage").GetComponent<WaveTextController>();

        enemiesCount = totalEnemies;
    }

	
    void Start ()
    {
        // The first Spawn runs after minSpawnTime seconds, then it repeats every maxSpawnTime
        // seconds.
        InvokeRepeating ("Spawn", minSpawnTime, maxSpawnTime);
    }


    void Spawn ()
    {
        if (enemiesCount > 0 && !gameFadeScript.isBlocked() && !waveTextScript.isBlocked() && !waveTextScript.isFirstPlay())
        {
            spawnerActive = true;
            // The integer Range excludes its upper bound, so sector is 1 to 4.
            int sector = Random.Range(1, 5);

            switch(sector)
            {
                // Cases 1 and 2 pick the x = 19 and x = 1 edges, and cases 3 and 4 pick the z = 13
                // and z = -4 edges.
                case 1:
                    spawnPoint = new Vector3(19f, 0f, Random.Range(1f, 9f));
                    break;
                case 2:
                    spawnPoint = new Vector3(1f, 0f, Random.Range(1f, 9f));
                    break;
                case 3:
                    spawnPoint = new Vector3(Random.Range(0f, 19f), 0f, 13f);
                    break;
                case 4:
                    spawnPoint = new Vector3(Random.Range(0f, 19f), 0f, -4f);
                    break;
            }

            // cmpSpawn holds the last spawn point; zero means there is none yet, so the first
            // point is used as is.
            if (cmpSpawn == Vector3.zero)
            {
                cmpSpawn = spawnPoint;
                instantiate();
            }

            else if (Mathf.Abs (spawnPoint.x - cmpSpawn.x) > 3 && Mathf.Abs (spawnPoint.z - cmpSpawn.z) > 1.5)
            {
                // A point more than 3 away in x and more than 1.5 away in z from the last one is
                // used unchanged.
                instantiate();
                cmpSpawn = spawnPoint;
            }

            else
            {
                // A point too close is shifted by 3 in x and 1.5 in z, for example last (19, 0, 5)
                // and new (19, 0, 7) give (22, 0, 8.5); the shifted point is not checked again.
                spawnPoint = new Vector3(spawnPoint.x + 3, spawnPoint.y, spawnPoint.z + 1.5f);
                instantiate();
                cmpSpawn = spawnPoint;
            }
        }

        else
        {
            // spawnerActive only reports whether the latest tick could spawn.
            spawnerActive = false;
        }
    }


    private void instantiate () 
    {
        // The integer Range picks any prefab index from 0 to Length - 1.
        GameObject enemy = enemyPrefabs[Random.Range (0, enemyPrefabs.Length)];
        Object.Instantiate (enemy, spawnPoint, Quaternion.identity);

        // Counts down the enemies still to spawn, not the enemies alive.
        enemiesCount--;
    }


    public void setEnemiesCount (int count) 
    {
        totalEnemies = count;
        // Resets the remaining count to the new total at the start of each wave.
        enemiesCount = totalEnemies;
        changeSpawnRate ();
    }


    public int getAliveTotal ()
    {
        return enemiesCount;
    }


    public int getTotal()
    {
        return totalEnemies;
    }


    public bool isActive()
    {
        return spawnerActive;
    }


    private void changeSpawnRate ()
    {
        // Only waves 5, 10, 25, 50 and 100 change the timing; other waves keep the last rate and
        // return without restarting the timer.
        switch (ScoreController.wave) 
        {
            case 5:
                minSpawnTime = 0.7f;
                maxSpawnTime = 0.8f;
                break;
            case 10:
                minSpawnTime = 0.6f;
                maxSpawnTime = 0.7f;
                break;
            case 25:
                minSpawnTime = 0.4f;
                maxSpawnTime = 0.6f;
                break;
            case 50:
                minSpawnTime = 0.3f;
                maxSpawnTime = 0.4f;
                break;
            case 100:
                minSpawnTime = 0.2f;
                maxSpawnTime = 0.3f;
                break;
            default:
                return;
        }

        // The running repeat must be cancelled first, or a second repeat would call Spawn
        // alongside it.
        CancelInvoke ("Spawn");
        InvokeRepeating ("Spawn", minSpawnTime, maxSpawnTime);
    }
}
