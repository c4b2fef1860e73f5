/*
 * Holds the player's health and mirrors it on the health bar. Damage plays the attack sound and
 * subtracts; a heal restores full health.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealthManager : MonoBehaviour
{
    public GameManager gameManager;
    public int maxHealth;
    public int currentHealth;
    public HealthBar healthBar;
    public AudioSource zombieAttack;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;

        healthBar.SetMaxHealth(currentHealth);
    }

    // Update is called once per frame
    void Update()
    {
        // Deactivating the object stops Update, so GameOver is called once when health reaches
        // zero or below.
        if (currentHealth <= 0)
        {
            gameManager.GameOver();
            gameObject.SetActive(false);
        }
    }

    public void damagePlayer(int damage)
    {
        zombieAttack.Play();
        currentHealth -= damage;

        healthBar.SetHealth(currentHealth);
    }

    public void HealPlayer()
    {
        currentHealth = maxHealth;
        healthBar.SetHealth(currentHealth);
    }
}
