/// <summary>
/// Chooses whether a sound plays at the start or at the end.
/// </summary>
public enum PlaySoundAt
{
    START,
    END
}
