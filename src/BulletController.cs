using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float speed; 
    public int damage;

    // Start is called before the first frame update
    void Start()
    {
        // A bullet that hits nothing is removed three seconds after it spawns.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime) ;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Obstacle" || other.gameObject.tag == "Companion")
        {
            Destroy(gameObject);
        }

        // Anything tagged Enemy must carry an EnemyHealthManager, or GetComponent returns null
        // here.
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<EnemyHealthManager>().damageEnemy(damage);
            Destroy(gameObject);
        }
    }
}
