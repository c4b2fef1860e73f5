/*
 * Damages whatever enters this trigger if it is tagged Player or Companion, passing the fixed
 * damage amount to that object's health manager; other tags are ignored.
 */
using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    public int damage;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerHealthManager>().damagePlayer(damage);
        }

        if (other.gameObject.tag == "Companion")
        {
            other.gameObject.GetComponent<CompanionHealthManager>().damageCompanion(damage);
        }
    }
}
