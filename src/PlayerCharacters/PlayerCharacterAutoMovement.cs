/*
 * Moves the character with a NavMeshAgent. Init must run first because it fetches the agent.
 * MoveTo overloads set a destination and resume the agent, IsArrived reports success within 0.1
 * units, and Activate and Deactivate switch the agent and this component together. IsGrounded
 * always answers true and IsRunning always answers false.
 */
using UnityEngine.AI;
using UnityEngine;

public class PlayerCharacterAutoMovement : PlayerCharacterBase, MovementDriver
{
    private NavMeshAgent nav;

    public Vector3 direction { get; private set;  }

    public override void Init()
    {
        base.Init();
        nav = GetComponent<NavMeshAgent>();
    }

    public void LookAt(Transform target)
    {
        LookAt(target.position);
    }

    public void LookAt(Vector3 target)
    {
        // Heights are flattened on both sides so the rotation is yaw only.
        target.y = 0;
        Vector3 selfPosition = transform.position;
        selfPosition.y = 0;

        target -= selfPosition;

        transform.rotation = Quaternion.LookRotation(target.normalized);
    }

    public void MoveTo(Vector3 position)
    {
        nav.SetDestination(position);
        nav.Resume();
    }

    public void MoveTo(Transform tr)
    {
        MoveTo(tr.position);
    }

    public void MoveTo(MovementPoint movementPoint)
    {
        MoveTo(movementPoint.transform.position);
    }

    public bool IsArrived()
    {
        // Full 3D distance, so a height gap between the transform and the destination counts too.
        return Vector3.Distance(transform.position, nav.destination) <= .1f;
    }

    public void TeleportTo(Vector3 position)
    {
        nav.Warp(position);
    }

    public Vector3 GetVelocity()
    {
        return nav.velocity;
    }

    public bool IsGrounded()
    {
        return true;
    }

    public void Activate()
    {
        nav.enabled = true;
        enabled = true;
    }

    public void Deactivate()
    {
        nav.enabled = false;
        enabled = false;
    }

    public MovementDriverType GetDriverType()
    {
        return MovementDriverType.NAV_MESH;
    }

    public bool IsRunning()
    {
        return false;
    }
}
