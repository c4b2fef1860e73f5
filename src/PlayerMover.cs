/*
 * Moves the player across the ground plane from the raw movement axes and turns it to face the
 * point under the mouse. Nothing happens while the player is paused.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerMover : MonoBehaviour
{
    public float moveSpeed;
    private Vector3 moveInput;
    private Vector3 moveVelocity;
    private Camera mainCamera;
    public Animator animator;
    public GameObject Player;

    void Start()
    {
        mainCamera = FindObjectOfType<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Player.GetComponent<PlayerController>().isPaused)
        {
            float xMove = Input.GetAxisRaw("Horizontal");
            float zMove = Input.GetAxisRaw("Vertical");

            moveInput = new Vector3(xMove, 0f, zMove);

            if (moveInput.magnitude > 0)
            {
                // Normalizing stops diagonal input from moving faster: (1,0,1) becomes length 1
                // before it is scaled by speed and frame time.
                moveInput.Normalize();
                moveInput *= moveSpeed * Time.deltaTime;
                transform.Translate(moveInput, Space.World);
            }


            Ray cameraRay = mainCamera.ScreenPointToRay(Input.mousePosition);
            // This is a horizontal plane at height 0, because the point (0,0,-1) lies on it. The
            // mouse ray's hit on the plane gives the look point.
            Plane groundPlane = new Plane(Vector3.up, Vector3.back);
            float rayLength;

            if (groundPlane.Raycast(cameraRay, out rayLength))
            {
                Vector3 pointToLook = cameraRay.GetPoint(rayLength);
                Debug.DrawLine(cameraRay.origin, pointToLook, Color.blue);
                // The look point keeps the player's own height, so the player turns only about the
                // vertical axis.
                transform.LookAt(new Vector3(pointToLook.x, transform.position.y, pointToLook.z));

            }


            // Projecting the move direction onto the facing gives the blend values. For example,
            // moving straight back while facing forward gives VelocityZ -1, and no input gives 0.
            float forwardMovement = Vector3.Dot(moveInput.normalized, transform.forward);
            float rightMovement = Vector3.Dot(moveInput.normalized, transform.right);

            animator.SetFloat("VelocityZ", forwardMovement, 0.1f, Time.deltaTime);
            animator.SetFloat("VelocityX", rightMovement, 0.1f, Time.deltaTime);
        }
    }
}
