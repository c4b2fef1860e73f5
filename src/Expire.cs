using UnityEngine;

public class Expire : MonoBehaviour
{

    public float timeAlive;
    public float timeDead;

    // Start is called before the first frame update
    void Start()
    {
        // The destroy time is set once: spawned at 12 with timeAlive 5, the object is removed at
        // 17.
        timeDead = Time.time + timeAlive;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= timeDead)
        {
            Destroy(gameObject);
        }
    }
}
