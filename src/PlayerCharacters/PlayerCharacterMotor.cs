/*
 * Init fetches the CharacterController and Launch zeroes the fall speed. Move adds that fall speed
 * to the given velocity, or shifts the transform directly when no enabled controller exists.
 */
using UnityEngine;

// Carries out the player character's moves on its CharacterController, with gravity while airborne.
public class PlayerCharacterMotor : PlayerCharacterBase
{
    public float gravity = 20f;

    private CharacterController controller;
    private float fallSpeed;

    public override void Init()
    {
        base.Init();
        controller = GetComponent<CharacterController>();
    }

    public override void Launch()
    {
        fallSpeed = 0f;
    }

    public void Move(Vector3 velocity)
    {
        if (controller == null || !controller.enabled)
        {
            transform.position += velocity * Time.deltaTime;
            return;
        }

        // In the air the fall speed grows by gravity per second (20 after one second at gravity
        // 20), and it drops to 0 on the ground.
        fallSpeed = controller.isGrounded ? 0f : fallSpeed + gravity * Time.deltaTime;
        controller.Move((velocity + Vector3.down * fallSpeed) * Time.deltaTime);
    }
}
