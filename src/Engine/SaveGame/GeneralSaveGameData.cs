/*
 * Holds the opened character types without duplicates. GetAvailableCharacters returns the list
 * itself, so a caller's changes alter this data.
 */
using System.Collections.Generic;

namespace Engine.SaveGame
{
    /// <summary>
    /// Save data shared by all slots: the characters the player has opened.
    /// </summary>
    [System.Serializable]
    public class GeneralSaveGameData
    {
        private List<EpisodeController.CharacterTypeE> availableCharacters = new List<EpisodeController.CharacterTypeE>();

        public void OpenCharacterByType(EpisodeController.CharacterTypeE charType)
        {
            // Opening a type that is already listed adds nothing, so each type appears at most
            // once.
            if (!availableCharacters.Contains(charType))
                availableCharacters.Add(charType);
        }

        public List<EpisodeController.CharacterTypeE> GetAvailableCharacters()
        {
            return availableCharacters;
        }

        public void ClearAvailableCharacters()
        {
            availableCharacters.Clear();
        }
    }
}
