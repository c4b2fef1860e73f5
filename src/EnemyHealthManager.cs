/*
 * Tracks an enemy's health and loot. damageEnemy lowers health and flags the EnemyController,
 * which plays the reaction and calls DeathSequence once the enemy is dead.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyHealthManager : MonoBehaviour
{
    public GameObject ammo;
    public GameObject medkit;
    public int maxHealth;
    public float height;
    public Animator animator;
    NavMeshAgent agent;
    public int currentHealth;
    public int ammoDropChance;
    public int medDropChance;
    public EnemyController enemyController;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void damageEnemy(int damage)
    {
        enemyController.takeDamage = true;
        currentHealth -= damage;
    }

    public void DeathSequence()
    {
        // Integer Random.Range excludes its maximum, so the roll is 0 to 99. Ammo drops below
        // ammoDropChance. A medkit drops only for rolls from ammoDropChance up to medDropChance,
        // so with 20 and 35 the odds are 20% ammo, 15% medkit and 65% nothing.
        int dropChance = UnityEngine.Random.Range(0, 100);

        if (dropChance < ammoDropChance)
        {
            AmmoDrop();
        }

        else if (dropChance < medDropChance)
        {
            MedkitDrop();
        }
    }

    void AmmoDrop()
    {
        Instantiate(ammo, transform.position + new Vector3(0, height, 0), Quaternion.identity);
    }

    void MedkitDrop()
    {
        Instantiate(medkit, transform.position + new Vector3(0, height, 0), Quaternion.identity);
    }
}
