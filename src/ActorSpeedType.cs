/// <summary>
/// Kinds of actor speed; only one value, No, is declared.
/// </summary>
public enum ActorSpeedType
{
    No
}
