/*
 * Drives an enemy: each physics step it sends its NavMeshAgent toward the target until
 * EnemyHealthManager sets takeDamage. A hit starts a coroutine that hides the hit zone, stops the
 * agent and plays the damage animation. After one second the enemy resumes chasing if health
 * remains; otherwise it plays death, is destroyed after three seconds and runs the drop roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;


public class EnemyController : MonoBehaviour
{
    public PlayerController Player;
    NavMeshAgent agent;
    public bool takeDamage;
    public Animator animator;
    public EnemyHealthManager enemyHealthManager;
    Collider enemyCollider;
    public GameObject hitZone;
    public GameObject target;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        enemyCollider = GetComponent<Collider>();
        takeDamage = false;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (!takeDamage)
        {
            agent.SetDestination(target.transform.position);
        }

        // The reaction stops the agent, so one hit starts one reaction.
        else if (!agent.isStopped)
        {
            StartCoroutine("PlayDamageAnimation");
        }
    }

    IEnumerator PlayDamageAnimation()
    {
       hitZone.SetActive(false);

        // Health already at zero or below skips the damage reaction and goes straight to death.
        if (enemyHealthManager.currentHealth <= 0)
        {
            enemyCollider.enabled = false;
            agent.isStopped = true;
            animator.SetBool("Died", true);
            yield return new WaitForSeconds(3f);
            Destroy(gameObject);
            enemyHealthManager.DeathSequence();
        }

        else if (enemyHealthManager.currentHealth > 0)
        {
            agent.isStopped = true;
            animator.SetBool("TakeDamage", true);
            yield return new WaitForSeconds(1f);
            // Health is checked again because further hits can land during the one-second reaction
            // while the collider is still on.
            if (enemyHealthManager.currentHealth <= 0)
            {
                enemyCollider.enabled = false;
                animator.SetBool("Died", true);
                yield return new WaitForSeconds(3f);
                Destroy(gameObject);
                // DeathSequence still runs after Destroy because Unity carries out Destroy at the
                // end of the frame.
                enemyHealthManager.DeathSequence();
            }
            else
            {
                animator.SetBool("TakeDamage", false);
                agent.isStopped = false;
                takeDamage = false;
            }
        }

        hitZone.SetActive(true);
    }
}
