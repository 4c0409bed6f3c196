/*
 * Moves an actor along A* paths from its Seeker using the CharacterController. Every destination
 * is written into a private beacon transform that paths are requested toward; when a Transform is
 * followed, its position is copied into the beacon on each UpdateState, and paths are re-requested
 * on a randomized timer. Each UpdateState call steps toward the current waypoint at the speed
 * picked by the speed enum, flips localScale.x to face the direction of travel, and calls Stop on
 * arrival. Pausing or disallowing movement halts stepping but keeps the path.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Random = UnityEngine.Random;

public class ActorMovement : ActorBase, Moveable
{
    [HideInInspector]
    public ActorMovementSpeed speed;
    public enum ActorMovementSpeed
    {
        WALK,
        FAST_WALK,
        RUN,
        FAST_RUN
    }

    /// <summary>
    /// These defaults are replaced by config values in Init and then scaled at random per actor.
    /// </summary>
    private float walkSpeed = 3.0f;
    private float walkFastSpeed = 5.0f;
    private float runSpeed = 7.0f;
    private float runFastSpeed = 9.0f;
    private bool movementAllowed = true;
    private bool canSearchAgain = true;
    public float stopDistance;
    private bool isArrived = true;

    public bool highRepathRate;

    private Seeker seeker;
    private CharacterController controller;
    private CapsuleCollider capsuleCollider;
    private bool pauseMovement = false;

    private bool onMove = false;

    private float nextRepath;
    /// <summary>
    /// Base repath interval; OnPathComplete scales it by 0.5–1.5, giving 1.5–4.5 s between
    /// searches.
    /// </summary>
    private const float repathRate = 3.0f;
    private Path path;
    private List<Vector3> vectorPath;
    private int currentWaypoint;

    private Transform movementTarget;
    /// <summary>
    /// Unparented object created in Init; the single point every path is requested toward, whether
    /// the target is a Transform or a fixed position.
    /// </summary>
    private Transform movementBeacon;
    private Transform visualContainer;

    /// <summary>
    /// Reports 0 while movement is paused or not allowed; otherwise the controller's actual
    /// velocity magnitude.
    /// </summary>
    public float currentSpeed
    {
        get
        {
            if (!movementAllowed) return 0;
            return pauseMovement ? 0 : controller.velocity.magnitude;
        }
    }

    private float maxSpeed
    {
        get
        {
            switch (speed)
            {
                case ActorMovementSpeed.WALK:
                    return walkSpeed;
                case ActorMovementSpeed.FAST_WALK:
                    return walkFastSpeed;
                case ActorMovementSpeed.RUN:
                    return runSpeed;
                case ActorMovementSpeed.FAST_RUN:
                    return runFastSpeed;
                }

            return walkSpeed;
        }
    }

    public bool run { get; private set; }

    public override void Init()
    {
        base.Init();

        walkSpeed = Game.context.config.characters.walkSpeed;
        walkFastSpeed = Game.context.config.characters.walkFastSpeed;
        runSpeed = Game.context.config.characters.runSpeed;
        runFastSpeed = Game.context.config.characters.runFastSpeed;

        // The config's random extra is added before startSpeed scales it; e.g. 3 + 0.5 = 3.5,
        // times 0.9 gives 3.15.
        walkSpeed += Random.Range(0, Game.context.config.characters.walkSpeedRandomRange);

        seeker = GetComponent<Seeker>();

        controller = GetComponent<CharacterController>();
        capsuleCollider = GetComponent<CapsuleCollider>();

        movementBeacon = new GameObject(gameObject.name + "_movementBeacon").transform;

        MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "Visuals", ref visualContainer, Vector3.one);
        startSpeed();
    }

    void startSpeed()
    {
        walkSpeed *= Random.Range(0.8f, 1.1f);
        walkFastSpeed *= Random.Range(0.9f, 1.1f);
        runSpeed *= Random.Range(0.9f, 1.1f);
        runFastSpeed *= Random.Range(0.9f, 1.1f);
    }

    public void SetMovementAllowed(bool newState)
    {
        movementAllowed = newState;
        if (movementAllowed && !pauseMovement)
        {
            Resume();
        }
    }

    public void RunTo(Transform tr)
    {
        run = true;

        // if already moved
        if (onMove && tr == movementTarget)
        {
            return;
        }

        MoveToInternal(tr);
    }

    public void MoveTo(Transform tr, ActorMovementSpeed speed, float stopDistance = 0f, float ofsetPositionX = 0)
    {
        this.speed = speed;
        this.stopDistance = stopDistance;

        // With an offset, the actor heads to a fixed point and does not track tr afterwards; e.g.
        // tr at x=5 with offset 2 gives a goal at x=7.
        if (ofsetPositionX != 0)
        {
            MoveTo(new Vector3(tr.position.x + ofsetPositionX, tr.position.y, tr.position.z));
        }
        else
        {
            MoveTo(tr);
        }
    }

    public void MoveTo(Transform tr)
    {        
        //if already moved
        if (onMove && tr == movementTarget)
        {
            return;
        }

        MoveToInternal(tr);
    }
    
    public void MoveTo(Vector3 newTarget)
    {
        movementBeacon.position = newTarget;

        // A null target stops UpdateState from overwriting the beacon position set just above.
        MoveToInternal(null);
    }

    private void MoveToInternal(Transform target)
    {
        isArrived = false;

        movementTarget = target;

        if (movementTarget != null)
        {
            movementBeacon.position = movementTarget.position;
        }

        onMove = true;
        RecalculatePath();
    }

    private void RecalculatePath()
    {
        // Searching is blocked until OnPathComplete, because the Seeker returns the path
        // asynchronously.
        canSearchAgain = false;
        seeker.StartPath(transform.position, movementBeacon.position, OnPathComplete);
    }

    void OnPathComplete(Path newPath)
    {
        // An errored path is only logged; the code below still adopts it.
        if (newPath.error)
        {
            Debug.Log(newPath.errorLog);
        }

        seeker.ReleaseClaimedPath();

        // Short paths under 10 units with highRepathRate repath every 0.25 s, so a close target is
        // followed more tightly.
        if (highRepathRate && seeker.GetCurrentPath().GetTotalLength() < 10f)
        {
            nextRepath = Time.time + 0.25f;
        }
        else
        {
            nextRepath = Time.time + repathRate * (Random.value + 0.5f);
        }
        // The previous claim is released above and the new path claimed here, so this component
        // holds one claimed path at a time.
        newPath.Claim(this);
        vectorPath = newPath.vectorPath;

        // If the actor is already between points 0 and 1, the route via point 1 is shorter, so
        // point 0 becomes the current position to avoid walking back.
        if (!FirstPointCloser(vectorPath))
        {
            vectorPath[0] = transform.position;
        }

        currentWaypoint = 0;
        canSearchAgain = true;
    }

    public void UpdateState()
    {
        if (movementTarget != null)
        {
            // The beacon follows the target even while paused, so the goal stays current.
            movementBeacon.position = movementTarget.position;
        }

        if (pauseMovement || !movementAllowed) return;

        if (!onMove || vectorPath == null)
        {
            return;
        }

        if (PropagatePath())
        {
            Stop();
            return;
        }

        Vector3 nextPoint = vectorPath[currentWaypoint];
        Vector3 simpleMove;

        simpleMove = (nextPoint - transform.position).normalized * maxSpeed;

        // If this frame's step would overshoot, the actor snaps onto the waypoint; otherwise
        // SimpleMove applies the per-second velocity with gravity.
        if (simpleMove.magnitude*Time.deltaTime > Vector3.Distance(nextPoint, transform.position))
        {
            transform.position = nextPoint;
        }
        else
            controller.SimpleMove(simpleMove); 
        
        // The 0.001 dead zone keeps the facing unchanged during purely vertical or depth movement.
        if (simpleMove.x < -0.001f)
        {
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
        }
        else if (simpleMove.x > 0.001f)
        {
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
        }

        if (Time.time >= nextRepath && canSearchAgain)
        {
            RecalculatePath();
        }
    }

    bool PropagatePath()
    {
        // Arrival means being within 0.5 units or stopDistance of the beacon, whichever is larger.
        if (Vector3.Distance(movementBeacon.position, transform.position) < 0.5f || Vector3.Distance(movementBeacon.position, transform.position) < stopDistance)
        {
            return true;
        }

        if (currentWaypoint >= vectorPath.Count)
        {
            return true;
        }

        // Several waypoints closer than moveNextDist can be skipped in one call; passing the last
        // one counts as arrival.
        while (Vector3.Distance(transform.position, vectorPath[currentWaypoint]) < Game.context.config.characters.moveNextDist)
        {
            currentWaypoint++;
            if (currentWaypoint >= vectorPath.Count)
            {
                return true;
            }
        }

        return false;
    }

    private bool FirstPointCloser(List<Vector3> path)
    {
        // With fewer than two points there is no alternative, so point 0 is kept.
        if (path.Count < 2) return true;

        return PathDistance(0, transform.position, path) <
                PathDistance(1, transform.position, path);
    }

    private float PathDistance(int index, Vector3 position, List<Vector3> path)
    {
        float dist = Vector3.Distance(path[index], position);


        // Adds the remaining segment lengths from index to the end of the path.
        for (int i = index; i < path.Count - 1; i++)
        {
            dist += Vector3.Distance(path[i], path[i + 1]);
        }

        return dist;
    }

    public bool IsArrived()
    {
        return isArrived;
    }

    public void LookAt(Vector3 newTarget)
    {
        Vector3 pos = transform.position;

        newTarget.y = pos.y;

        Vector3 simpleMove = newTarget - transform.position;

        if (simpleMove.x < -0.001f)
        {
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
        }
        else if (simpleMove.x > 0.001f)
        {
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
        }
    }

    public void Flip()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
    }

    public void LookRight()
    {
        transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
    }

    public void LookLeft()
    {
        transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
    }

    public bool IsLookingLeft()
    {
        return transform.localScale.x < 0;
    }

    public void Stop()
    {
        isArrived = true;
        onMove = false;
        run = false;
        controller.SimpleMove(Vector3.zero);
        vectorPath = null;
        // Stop clears the target, path and run flag and releases the claimed path, so a later
        // MoveTo starts fresh.
        seeker.ReleaseClaimedPath();
        movementTarget = null;
    }

    public CharacterController GetController()
    {
        return controller;
    }

    public CapsuleCollider GetCapsuleCollider()
    {
        return capsuleCollider;
    }

    public void Pause()
    {
        pauseMovement = true;
    }

    public void PauseFor(float seconds)
    {
        pauseMovement = true;
        // Cancelling earlier coroutines makes the latest PauseFor duration win; a plain Pause
        // lasts until Resume.
        StopAllCoroutines();
        StartCoroutine(PauseForTimeCor(seconds));
    }

    IEnumerator PauseForTimeCor(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        pauseMovement = false;
    }

    public void Resume()
    {
        pauseMovement = false;
    }

    [System.Obsolete("Need to be removed")]
    public void ActivatePhysics()
    {
        movementAllowed = true;
    }

    [System.Obsolete("Need to be removed")]
    public void DeactivatePhysics()
    {
        movementAllowed = false;
    }

    public void TeleportTo(Vector3 position)
    {
        transform.position = position;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Seeker Seeker
    {
        get { return seeker; }
    }
}
