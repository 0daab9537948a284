/*
 * Moves the player with a CharacterController relative to the camera's yaw. It smooths the turn
 * toward the move direction and applies gravity and jumping through a vertical velocity. Holding C
 * crouches, which slows movement until the key is released. The animator gets smoothed input axes
 * for blending and the "isHiding" flag while crouching.
 */
using UnityEngine;

public class ThirdPersonController : MonoBehaviour
{
    public CharacterController controller;
    public Animator playerAnim;
    public Transform cam;
    public Transform groundCheck;
    public LayerMask groundMask;
    public float speed = 12f;
    public float gravity = -19.62f;
    public float jumpHeight = 3f;
    public float groundDist = 0.4f;
    public float turnSmoothTime = 0.1f;
    private Vector3 velocity;
    private bool isGrounded;
    private bool isCrouching;
    private float turnSmoothVelocity;

    // Update is called once per frame
    void Update()
    {
        // The grounded test is a sphere of radius groundDist at groundCheck, against groundMask
        // only.
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDist, groundMask);
        if (isGrounded && velocity.y < 0)
        {
            // A small downward speed, rather than zero, keeps the controller pressed onto the
            // ground.
            velocity.y = -2f;
        }
        
        // Raw axes decide movement at once, while the animator gets the smoothed axes.
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        playerAnim.SetFloat("Vertical", Input.GetAxis("Vertical"));
        playerAnim.SetFloat("Horizontal", Input.GetAxis("Horizontal"));

        Vector3 direction = new Vector3(horizontal, 0f, vertical).normalized;
        if (direction.magnitude >= 0.1f)
        {
            // For example, pressing right gives atan2(1, 0) = 90°. With the camera yaw at 30°, the
            // player faces and moves toward 120°.
            float targetAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity, turnSmoothTime);
            transform.rotation = Quaternion.Euler(0f, angle, 0f);
            Vector3 moveDirection = Quaternion.Euler(0f, targetAngle, 0f) * Vector3.forward;
            controller.Move(moveDirection.normalized * speed * Time.deltaTime);
        }

        if(Input.GetButtonDown("Jump") && isGrounded)
        {
            // From v = sqrt(2gh): with height 3 and gravity -19.62, the jump starts at about 10.85
            // units per second.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        // Gravity and jumping run every frame, with or without movement input.
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
        
         // The crouch state changes only on the first frame the key is held and the first frame it
         // is released.
         if(Input.GetKey(KeyCode.C) && isCrouching == false)
        {
            playerAnim.SetBool("isHiding", true);
            speed = 3f;
            isCrouching = true;
        }
        if(Input.GetKey(KeyCode.C) == false && isCrouching == true)
        {
            playerAnim.SetBool("isHiding", false);
            // Speed is reset to 12 rather than to its inspector value.
            speed = 12f;
            isCrouching = false;
        }   

       
    }
}
