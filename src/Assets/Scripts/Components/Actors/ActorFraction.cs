/// <summary>
/// The sides an actor can belong to: NONE or COP.
/// </summary>
public enum ActorFraction
{
    NONE,
    COP
}
