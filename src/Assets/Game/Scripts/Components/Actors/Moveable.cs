/// <summary>
/// Lets callers allow or forbid an actor's movement with one switch.
/// </summary>
public interface Moveable
{
    void SetMovementAllowed(bool newState);
}
