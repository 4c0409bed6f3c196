namespace Engine.SaveGame
{
    /// <summary>
    /// A character entry of a save slot.
    /// </summary>
    [System.Serializable]
    public class SaveGameCharacterData
    {
    }
}
