using UnityEngine;

public class Rotator : MonoBehaviour
{
    public GameObject self;   //the object to rotate
    public float rotx;        // the rate at which the object will rotate in the x axis   
    public float roty;        // the rate at which the object will rotate in the y axis 
    public float rotz;        // the rate at which the object will rotate in the z axis 
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        transform.Rotate(new Vector3(rotx * Time.deltaTime, roty * Time.deltaTime, rotz * Time.deltaTime));
    }
}
