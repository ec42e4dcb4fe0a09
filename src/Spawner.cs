/*
 * Places a batch of flying bots around this point, once at start and again whenever
 * ShooterController calls Spawn. Each batch adds spawnCount to the shared enemy count before
 * creating the bots. Each bot gets a random horizontal offset and keeps this point's height.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject botPrefab;
    public Transform botTarget;
    public int spawnCount;
    public float spawnSpread;
    public float spawnTime;
    private float timer;

    private Transform tform;

    void Awake()
    {
    }

    void Start()
    {
        tform = transform;

        Spawn();
    }

    void Update()
    {
    }


    public void Spawn()
    {
        ShooterController.Instance.existingEnemy += spawnCount;
        for (int i = 0; i < spawnCount; i++)
        {
            // The offset range is -spawnSpread to spawnSpread + 1; with spawnSpread 2, each offset
            // lies between -2 and 3.
            Vector3 _position = new Vector3(tform.position.x + Random.Range(-spawnSpread, spawnSpread + 1),
                                            tform.position.y,
                                          tform.position.z + Random.Range(-spawnSpread, spawnSpread + 1));
            // FlyingBot.Awake keeps target as its waypoint and runs inside Instantiate, so it is set first.
            botPrefab.GetComponent<FlyingBot>().target = botTarget;
            Instantiate(botPrefab, _position, botPrefab.transform.rotation);
        }
    }
}
