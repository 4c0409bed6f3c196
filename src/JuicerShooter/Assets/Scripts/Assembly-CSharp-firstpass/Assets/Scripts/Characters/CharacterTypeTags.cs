// Names for the plain human player character (Darius) under which some traps and objectives test EpisodeController.CharacterTypeE.
public static class PlayerCharacterType
{
    public const EpisodeController.CharacterTypeE MAN = EpisodeController.CharacterTypeE.Darius;
}

public static class ACharacterType
{
    public const EpisodeController.CharacterTypeE PLAYER = EpisodeController.CharacterTypeE.Darius;
}

public static class CharacterTags
{
    public static class CharacterType
    {
        public const EpisodeController.CharacterTypeE Player = EpisodeController.CharacterTypeE.Darius;
    }
}

// Rewired action ids of the player character beside those of PlayerCharacterInput.
public enum CharacterActions
{
    CROUCH = 2
}
