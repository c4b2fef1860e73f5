using UnityEngine;

public class CameraControll : MonoBehaviour
{
    public Transform player;
    public float distance;

    public float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {  
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 temp = player.position;
        // Height stays fixed and x follows the player. With player z 10 and distance 8, the target
        // z is 2.
        temp.y = transform.position.y;
        temp.z = player.position.z - distance;
        // LateUpdate runs after the player has moved this frame, so the camera eases toward the
        // new position.
        transform.position =
           Vector3.SmoothDamp(transform.position, temp, ref velocity, smoothTime);
    }
}
