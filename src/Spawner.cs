/*
 * Runs the wave cycle. EndWave raises the wave number, sets the enemy count and starts a
 * countdown. Update runs the countdown and plays announcer clips near 30, 20, 10 and 5 seconds. At
 * zero it starts a coroutine that spawns one random enemy per second. Once spawning has finished
 * and no Enemy is left in the scene, EndWave runs again, and SetTimer skips the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    public int wave;
    public int enemyCount;
    public float coolDown;
    public float coolDownLeft;
    /// <summary>
    /// True only during the countdown, and the timer moves only while it is set.
    /// </summary>
    private bool betweenWaves;
    /// <summary>
    /// Set when the spawn coroutine finishes, so the empty-scene check cannot end a wave before all
    /// of its enemies exist.
    /// </summary>
    private bool endSpawning;

    public GameObject walkingTurret;
    public GameObject spaceshipgunner;
    public GameObject bomber;
    public GameObject battlecar;
    public GameObject scout;
    public GameObject sniper;
    public GameObject groundtank;
    public GameObject spaceshipTank;

    public AudioSource thiryseconds;
    private bool thirtyHasPlayed;
    public AudioSource twentyseconds;
    private bool twentyHasPlayed;
    public AudioSource tenseconds;
    private bool tenHasPlayed;
    public AudioSource fiveseconds;
    private bool fiveHasPlayed;
    public AudioSource goodluck;
    private bool goodluckHasPlayed;

    private Player player;

    public GameObject skipWave;

    public Text WaveText;
    // Start is called before the first frame update
    void Start()
    {
        // The first countdown is 35 seconds. Later ones start from coolDown, which is restored
        // when each countdown ends.
        coolDownLeft = 35;
        EndWave();
    }

    // Update is called once per frame
    void Update()
    {
        if (endSpawning)
        {
            var enemies = FindObjectsOfType<Enemy>();
            if (enemies.Length <= 0)
            {
                EndWave();
                endSpawning = false;
            }
        }

        if (betweenWaves)
        {
            coolDownLeft -= Time.deltaTime;
        }

        // Each clip plays once per countdown, while the timer is inside its one-second window.
        // EndWave clears the flags for the next countdown.
        if (coolDownLeft <= 30 && coolDownLeft >= 29 && !thirtyHasPlayed)
        {
            if (!thiryseconds.isPlaying)
            {
                thiryseconds.Play();
            }
            thirtyHasPlayed = true;
        }
        else if (coolDownLeft <= 20 && coolDownLeft >= 19 && !twentyHasPlayed)
        {
            if (!twentyseconds.isPlaying)
            {
                twentyseconds.Play();
            }
            twentyHasPlayed = true;
        }
        else if (coolDownLeft <= 10 && coolDownLeft >= 9 && !tenHasPlayed)
        {
            if (!tenseconds.isPlaying)
            {
                tenseconds.Play();
            }
            tenHasPlayed = true;
        }
        else if (coolDownLeft <= 6 && coolDownLeft >= 5 && !fiveHasPlayed)
        {
            if (!fiveseconds.isPlaying)
            {
                fiveseconds.Play();
            }
            fiveHasPlayed = true;
        }
        else if (coolDownLeft <= 0)
        {
            if (!goodluck.isPlaying && !goodluckHasPlayed)
            {
                goodluck.Play();
                goodluckHasPlayed = true;
            }
            // Restoring coolDownLeft keeps this branch from firing again, since the timer stays
            // still until the next EndWave sets betweenWaves.
            betweenWaves = false;
            coolDownLeft = coolDown;
            StartCoroutine(StartNextWave());
            skipWave.SetActive(false);
        }
    }

    IEnumerator StartNextWave()
    {
        for (int i = 0; i < enemyCount; i++)
        {
            // The first enemy appears one second after the wave starts, so a 5-enemy wave finishes
            // spawning after 5 seconds.
            yield return new WaitForSeconds(1);
            Debug.Log("Spawn enemy");
            SpawnEnemy();
        }
        endSpawning = true;
    }

    void SpawnEnemy()
    {
        // The type is picked by cumulative thresholds: 20% walkingTurret, 20% spaceshipgunner, 10%
        // bomber, 15% battlecar, 15% scout, 10% sniper, 5% groundtank and the remainder
        // spaceshipTank.
        float rnd = Random.value;

        if (rnd < 0.2f)
        {
            Instantiate(walkingTurret, transform.position, transform.rotation);
        }
        else if (rnd < 0.4f)
        {
            Instantiate(spaceshipgunner, transform.position, transform.rotation);
        }
        else if (rnd < 0.5f)
        {
            Instantiate(bomber, transform.position, transform.rotation);
        }
        else if (rnd < 0.65f)
        {
            Instantiate(battlecar, transform.position, transform.rotation);
        }
        else if (rnd < 0.8f)
        {
            Instantiate(scout, transform.position, transform.rotation);
        }
        else if (rnd < 0.9f)
        {
            Instantiate(sniper, transform.position, transform.rotation);
        }
        else if (rnd < 0.95f)
        {
            Instantiate(groundtank, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(spaceshipTank, transform.position, transform.rotation);
        }
    }

    void EndWave()
    {
        wave++;
        WaveText.text = "Wave: " + wave;
        betweenWaves = true;
        // A triangular number plus 5 minus the wave: wave 1 gives 1+4=5, wave 2 gives 3+3=6, wave
        // 5 gives 15+0=15 and wave 8 gives 36-3=33.
        enemyCount = ((1 + wave) * wave) / 2 + (5-wave);
        thirtyHasPlayed = false;
        twentyHasPlayed = false;
        tenHasPlayed = false;
        fiveHasPlayed = false;
        goodluckHasPlayed = false;
        skipWave.SetActive(true);
    }

    public void SetTimer()
    {
        // This skips the rest of the countdown, so the next Update takes the branch that starts
        // the wave.
        coolDownLeft = 0;
    }
}
