/*
 * Each frame turns raw axis input into a velocity, moves it through CharacterMotor and reports its
 * length to the animator.
 */
using UnityEngine;

// Walks the character from the "Horizontal"/"Vertical" axes through its CharacterMotor; disabled while climbing.
[RequireComponent(typeof(CharacterMotor))]
public class PlayerMove : MonoBehaviour
{
    public Animator animator;
    public float speed = 6f;

    private CharacterMotor motor;

    void Start()
    {
        motor = GetComponent<CharacterMotor>();
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
    }

    void Update()
    {
        // Clamping keeps diagonals at full speed rather than faster: raw (1, 0, 1) has length
        // about 1.41 and is cut to 1, giving 6 at the default speed.
        Vector3 move = Vector3.ClampMagnitude(new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical")), 1f) * speed;
        motor.Move(move);
        if (animator != null)
        {
            animator.SetFloat("Speed", move.magnitude);
        }
    }
}
