/*
 * Holds the editable list of selectable characters, each with its name, type, poster, lock and
 * preview sprites, and descriptive text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ui.CharacterSelect
{
    [System.Serializable]
    public class CharacterDataController : MonoBehaviour
    {
        /// <summary>
        /// Filled in the inspector; the list order is the order the entries are stored in.
        /// </summary>
        public List<CharacterData> Chars = new List<CharacterData>();
    }

    [System.Serializable]
    public class CharacterData
    {
        public string Name;
        public EpisodeController.CharacterTypeE CharacterType;
        public Sprite CharPoster;
        public Sprite CharLock;
        public Sprite CharPreview;
        public string Description;
        public string Features;
    }
}
