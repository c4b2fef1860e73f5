using UnityEngine;

public class lodScene3Animation : MonoBehaviour
{
    public Animator companionAnimator;
    // Start is called before the first frame update
    void Start()
    {
        companionAnimator.SetBool("Scene3",true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
