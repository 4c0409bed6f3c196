using UnityEngine;

// Moves a character on its Rigidbody (kinematic while climbing) or, without one, on its transform.
public class CharacterMotor : MonoBehaviour
{
    private Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    public void Move(Vector3 velocity)
    {
        if (body != null && !body.isKinematic)
        {
            // The vertical velocity is kept so gravity and jumps still act; only x and z are
            // driven.
            body.velocity = new Vector3(velocity.x, body.velocity.y, velocity.z);
        }
        else
        {
            transform.position += velocity * Time.deltaTime;
        }
    }
}
