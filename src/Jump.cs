/*
 * Lets a grounded player jump with Space once enableJump is set, and on each collision passes
 * PlayerStats the drop from the highest y since the previous contact.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
    public bool enableJump = false;
    public float jumpSpeed = 5f;

    bool isGrounded = false;
    // The highest y since the last contact: the height of the next fall.
    float highestPoint;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        highestPoint = transform.position.y;
    }

    void FixedUpdate()
    {
        highestPoint = Mathf.Max(highestPoint, transform.position.y);
    }

    void Update()
    {
        if(enableJump && isGrounded && Input.GetKey(KeyCode.Space)){
            rb.velocity = Vector3.up * jumpSpeed;
            isGrounded = false;
        }
    }

    void OnCollisionEnter(Collision collision){
        isGrounded = true;
        // Any collision counts, a wall too; a jump peaking at y 2.4 that lands at 1 reports a fall
        // of 1.4.
        GetComponent<PlayerStats>().ApplyFallDamage(highestPoint - transform.position.y);
        highestPoint = transform.position.y;
    }
}
