/*
 * Test component that steers a Rigidbody2D with the cross-platform axes. Update eases angle toward
 * the stick direction, and FixedUpdate turns angle into velocity and rotation.
 */
using UnityEngine;

using CrossPlatformInputManager = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

public class TestRigidBody : MonoBehaviour
{
    Rigidbody2D body2D;

    float angle;
    float targetAngle;

    public float moveSpeed = 2;
    public float turnAngle = 5;

    // Use this for initialization
    void Start()
    {
        body2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 direction = new Vector2(
            CrossPlatformInputManager.GetAxis("Horizontal"),
            CrossPlatformInputManager.GetAxis("Vertical"));

        // With the stick at rest, the heading stays the same and the body keeps moving.
        if (direction.magnitude > Mathf.Epsilon)
        {
            targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            float deltaAngle = Mathf.DeltaAngle(angle, targetAngle);
            // Turns at most turnAngle degrees per frame, by the shortest way. Going from 0 to 90
            // with turnAngle 5 takes 18 frames.
            deltaAngle = Mathf.Clamp(deltaAngle, -turnAngle, turnAngle);
            angle += deltaAngle;
        }
    }

    void FixedUpdate()
    {
        Vector2 velocity = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        body2D.velocity = velocity * moveSpeed;
        // The +180 matches sprite art that faces the opposite way.
        body2D.rotation = angle + 180;
    }
}
