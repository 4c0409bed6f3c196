// Rewired action ids of the player character beside those of PlayerCharacterInput (0-3, 9, 11-16, 26-31).
public enum CharacterActions
{
    /// <summary>
    /// The value is the Rewired action id, not an ordinal, so it must stay 4.
    /// </summary>
    CROUCH = 4
}
