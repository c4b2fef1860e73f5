using UnityEngine;

public class CompanionHealthManager : MonoBehaviour
{
    public GameManager gameManager;
    public HealthBar healthBar;
    public int maxHealth;
    private int currentHealth;
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
    }

    // Update is called once per frame
    void Update()
    {
        // GameOver runs once here, because disabling this component stops Update.
        if (currentHealth <= 0)
        {
            animator.SetBool("dead", true);
            gameManager.GameOver();
            enabled = false;
        }
    }

    /// <summary>
    /// Health can go below zero, and the bar receives the raw value.
    /// </summary>
    public void damageCompanion(int damage)
    {
        Debug.Log("Damage taken");
        currentHealth -= damage;
        healthBar.SetHealth(currentHealth);
    }
}
