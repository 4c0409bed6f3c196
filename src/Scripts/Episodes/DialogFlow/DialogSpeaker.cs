/// <summary>
/// One of two speakers, A or B, for a dialog line.
/// </summary>
public enum DialogSpeaker
{
    CHARACTER_A,
    CHARACTER_B
}
