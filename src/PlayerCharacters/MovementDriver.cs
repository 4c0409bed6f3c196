using UnityEngine;

public enum MovementDriverType
{
    MANUAL,
    NAV_MESH
}

// A way of moving the player character; PlayerCharacter keeps one of its drivers active.
public interface MovementDriver
{
    MovementDriverType GetDriverType();
    void Activate();
    void Deactivate();
    Vector3 GetVelocity();
    bool IsRunning();
}
