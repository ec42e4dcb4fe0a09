/*
 * Runs the enemy waves and the score. Update shows the kill count and declares a win once all
 * allowed spawns have happened and no enemy remains. While both limits allow, it calls Spawn every
 * spawnTime seconds, and Spawn picks a random spawn point and asks its Spawner for a batch.
 * Instance is set in Awake so that bots and spawners can report their counts.
 */
using UnityEngine;

public class ShooterController : MonoBehaviour
{
	
	public static ShooterController Instance;
	
    public GameObject[] spawnPoints;
    private GameObject spawnPoint;

    public int killedEnemy;
    public int existingEnemy;
    public int maxExistngEnemy;
    public int maxCountOfEnemy;
    public int spawnedEnemy;

    public float spawnTime;
    private float timer;

    public UILabel ScoresLabel;

	void Awake() {
		Instance = this;
	}


    public void KillEnemy()
    {
        killedEnemy++;
        // Spawner.Spawn raises existingEnemy by its spawnCount, and each killed bot lowers it by
        // one here.
        existingEnemy--;
    }

    public bool canSpawn
    {
        get
        {
            // Both limits are maxima: with maxCountOfEnemy 3, spawning continues while
            // spawnedEnemy is 0 to 2.
            if (existingEnemy < maxExistngEnemy && spawnedEnemy < maxCountOfEnemy)
            {
                return true;
            }
            else
                return false;

        }
    }

    void Update()
    {
        ScoresLabel.text = Localizator.GetString("Scores") + ": " + killedEnemy.ToString();

        // OnWon is called on every frame while this holds.
        if (spawnedEnemy >= maxCountOfEnemy && existingEnemy == 0)
        {
            NGameMenu.Instance.OnWon();
        }

        if (canSpawn)
        {

            // The timer advances only while canSpawn is true, so the wait pauses whenever a limit
            // is reached.
            if (timer > spawnTime)
            {
                timer = 0;
                Spawn();
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }


    void Spawn()
    {
        // This counts spawn calls, not bots: with maxCountOfEnemy 3 and a spawnCount of 2, these
        // calls can bring up to six bots. The call is counted even when the chosen point has no
        // Spawner.
        spawnedEnemy++;
        int rndPoint = Random.Range(0, spawnPoints.Length);
        spawnPoint = spawnPoints[rndPoint];
        Debug.Log(spawnPoint);
        Spawner spawner = spawnPoint.GetComponent<Spawner>();

        if (spawner)
            spawner.Spawn();
    }
}
