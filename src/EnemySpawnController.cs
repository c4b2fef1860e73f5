using UnityEngine;

public class EnemySpawnController : MonoBehaviour
{
    public float spawnInterval;

    private float spawnCounter; 

    public EnemyController enemy;
    public Transform spawnPoint;
    public GameObject attackTarget;

    // Start is called before the first frame update
    void Start()
    {
        // The first enemy appears one interval after start, not at once.
        spawnCounter = spawnInterval;
    }

    // Update is called once per frame
    void Update()
    {
        spawnCounter -= Time.deltaTime;

        if(spawnCounter <= 0)
        {
            EnemyController newEnemy = Instantiate(enemy, spawnPoint.position, spawnPoint.rotation);
            // Each spawned enemy gets the shared target in place of the prefab's own.
            newEnemy.target = attackTarget;
            // Resets the counter instead of subtracting, so leftover time is dropped.
            spawnCounter = spawnInterval;
        }
    }
}
