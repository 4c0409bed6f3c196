/*
 * UpdateState runs one frame of movement. It halts when inactive, paused, blocked, dead or
 * unconscious. Otherwise it clamps the input and clears the parts that would leave the screen. It
 * then picks walk or sprint speed, applies any slow-down and hands the velocity to the motor.
 * Emptying stamina sets staminaRestoring, which blocks sprinting until stamina climbs back to
 * restoreThreshold.
 */
using UnityEngine;

// Moves the player character from its input: walk, sprint while stamina lasts (it restores when not sprinting),
// slow-downs from traps and hits, pauses, and facing left/right. The Predator spends the same stamina as energy.
public class PlayerCharacterMovement : PlayerCharacterBase, MovementDriver
{
    private const float SCREEN_MARGIN = 0.05f;

    public float walkSpeed = 6f;
    public float sprintSpeed = 10f;
    public float maxStamina = 100f;
    public float staminaDrain = 25f;
    public float staminaRestore = 15f;
    public float restoreThreshold = 30f;
    /// <summary>
    /// Fraction of speed removed while slowed. A value of 0 or less means one half, and values
    /// above 1 clamp to 1.
    /// </summary>
    public float slowDownKoef;

    public float stamina { get; private set; }
    public bool staminaRestoring { get; private set; }
    public int direction = 1;

    private bool active;
    private bool paused;
    private bool movementAllowed = true;
    private bool slowedDown;
    private float slowDownTime;
    private bool running;
    /// <summary>
    /// Input distance over time: the sum of input magnitude times frame time, reset by
    /// ClearSumInputVectorMagnitude.
    /// </summary>
    private float sumInputVectorMagnitude;
    private Vector3 velocity;

    public override void Init()
    {
        base.Init();
        stamina = maxStamina;
        staminaRestoring = false;
    }

    public override void Launch()
    {
        paused = false;
        slowedDown = false;
    }

    public void UpdateState()
    {
        if (!active || paused || !movementAllowed || health.IsDead() || health.IsUnconcious())
        {
            Halt();
            return;
        }

        // Clamped so that diagonal input is no faster than straight input.
        Vector3 inputVector = Vector3.ClampMagnitude(input.GetTotalInput(), 1f);
        // With Vector3.forward, x is checked as the sideways part and z as the forward part.
        Vector2 valid = ValidPlayerPosInScreen(playerID, inputVector.x, inputVector.z, Vector3.forward);
        inputVector = new Vector3(valid.x, 0f, valid.y);
        sumInputVectorMagnitude += inputVector.magnitude * Time.deltaTime;

        // Sprinting needs input longer than 0.1, so standing still never spends stamina.
        bool wantsSprint = input.GetSprint() && inputVector.sqrMagnitude > 0.01f;
        running = wantsSprint && !staminaRestoring;
        UpdateStamina(running);

        float speed = running ? sprintSpeed : walkSpeed;
        if (slowedDown || Time.time < slowDownTime)
        {
            // Either the timed SlowDown or SlowDownStart/Stop triggers it; for example, sprint
            // speed 10 with slowDownKoef 0.3 gives 7.
            speed *= 1f - Mathf.Clamp01(slowDownKoef > 0f ? slowDownKoef : 0.5f);
        }

        velocity = inputVector * speed;
        motor.Move(velocity);

        // The 0.01 dead zone keeps the current facing while moving straight up or down.
        if (inputVector.x > 0.01f)
        {
            SetDirection(1);
        }
        else if (inputVector.x < -0.01f)
        {
            SetDirection(-1);
        }
    }

    private void UpdateStamina(bool spending)
    {
        if (spending)
        {
            DecreaseStamina(staminaDrain * Time.deltaTime);
        }
        else if (stamina < maxStamina)
        {
            stamina = Mathf.Min(maxStamina, stamina + staminaRestore * Time.deltaTime);
            // Once stamina has emptied, sprinting stays off until it reaches restoreThreshold;
            // going from 0 to 30 at 15 per second takes 2 seconds.
            if (staminaRestoring && stamina >= restoreThreshold)
            {
                staminaRestoring = false;
            }
        }
    }

    private void DecreaseStamina(float amount)
    {
        stamina = Mathf.Max(0f, stamina - amount);
        // Emptying stamina, whether by sprinting or by Predator energy, starts the restore phase.
        if (stamina <= 0f)
        {
            staminaRestoring = true;
        }
    }

    public void DecreasePredatorEnergy(float amount)
    {
        DecreaseStamina(amount);
    }

    // The Predator overspent: the energy has to restore before the next use.
    public void OverPredatorStamina()
    {
        // Starts the restore phase without changing the stamina value.
        staminaRestoring = true;
    }

    private void Halt()
    {
        velocity = Vector3.zero;
        running = false;
        // Stamina keeps restoring while the character is halted.
        UpdateStamina(false);
    }

    public void Pause()
    {
        paused = true;
        Halt();
    }

    public void Resume()
    {
        paused = false;
    }

    public bool GetMovementAllowed()
    {
        return movementAllowed;
    }

    public void SetMovementAllowed(bool newState)
    {
        movementAllowed = newState;
    }

    public void SlowDown(float seconds)
    {
        slowDownTime = Time.time + seconds;
    }

    public void SlowDownStart()
    {
        slowedDown = true;
    }

    public void SlowDownStop()
    {
        slowedDown = false;
    }

    public void ClearSumInputVectorMagnitude()
    {
        sumInputVectorMagnitude = 0f;
    }

    private void SetDirection(int newDirection)
    {
        direction = newDirection;
        // Flips by the sign of the x scale and keeps its size; scale 2 with direction -1 gives -2.
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * direction, transform.localScale.y, transform.localScale.z);
    }

    public void LookAtTarget(Vector3 target)
    {
        if (target.x > transform.position.x + 0.001f)
        {
            SetDirection(1);
        }
        else if (target.x < transform.position.x - 0.001f)
        {
            SetDirection(-1);
        }
    }

    public bool LookRight()
    {
        return direction > 0;
    }

    public bool IsLookingAtTaget(Vector3 target)
    {
        // True when the target is on the facing side or at the same x.
        return (target.x - transform.position.x) * direction >= 0f;
    }

    // Clears the parts of a move (h along the side of forward, v along forward) that would take the player off the screen.
    public static Vector2 ValidPlayerPosInScreen(int playerID, float h, float v, Vector3 forward)
    {
        var player = EpisodeController.instance.characters.GetPlayerCharacter(playerID);
        var cameras = EpisodeController.instance.cameras;
        if (player == null || cameras == null || cameras.currentCamera == null || cameras.currentCamera.cam == null)
        {
            // Without a player or a camera, the move passes unchanged.
            return new Vector2(h, v);
        }

        Camera cam = cameras.currentCamera.cam;
        Vector3 position = player.transform.position;
        // Up crossed with forward gives the sideways axis; for forward (0,0,1) it is (1,0,0).
        Vector3 side = Vector3.Cross(Vector3.up, forward).normalized;
        // Each axis is checked on its own, so a diagonal into a screen edge keeps its part along
        // the edge.
        if (LeavesScreen(cam, position, side * h))
        {
            h = 0f;
        }
        if (LeavesScreen(cam, position, forward * v))
        {
            v = 0f;
        }
        return new Vector2(h, v);
    }

    private static bool LeavesScreen(Camera cam, Vector3 position, Vector3 move)
    {
        Vector3 now = cam.WorldToViewportPoint(position);
        Vector3 next = cam.WorldToViewportPoint(position + move);
        // A move is refused only when the player is already within 5% of an edge and would go
        // further out; moves back inward pass. At viewport x 0.03, a move to 0.02 is blocked and a
        // move to 0.04 is not.
        return (now.x <= SCREEN_MARGIN && next.x < now.x) || (now.x >= 1f - SCREEN_MARGIN && next.x > now.x)
            || (now.y <= SCREEN_MARGIN && next.y < now.y) || (now.y >= 1f - SCREEN_MARGIN && next.y > now.y);
    }

    public MovementDriverType GetDriverType()
    {
        return MovementDriverType.MANUAL;
    }

    public void Activate()
    {
        active = true;
    }

    public void Deactivate()
    {
        active = false;
        Halt();
    }

    public Vector3 GetVelocity()
    {
        return velocity;
    }

    public bool IsRunning()
    {
        return running;
    }
}
