/*
 * Holds one save slot's progress: the levels unlocked so far with their completion state, the
 * chosen character type, per-stat objective points and open-item counts, completed objectives,
 * difficulty, and two display strings for the slot. Levels enter the list through
 * AddAvailableLevel and are later flagged through SetLevelComplete. Both of these tag the level
 * with the current character type, so SetPlayerType should run before them or None is recorded.
 * Most setters call MarkDirty, and the isDirty flag stays true until MarkClean is called.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Ui.LevelSelect;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Engine.SaveGame
{
    [System.Serializable]
    public class SaveGameData // this is a score, available levels
    {
        private int slotId;
        private string title;
        private string description;
        private bool isEmpty;
        private bool isActive;

        private float totalPlayedSec;

        /// <summary>
        /// Despite its name, this holds every level made available, in insertion order. Completion
        /// is the IsCompleted flag on each entry, and the "last" lookups scan the list in this
        /// order.
        /// </summary>
        private List<SaveGameLevelData> completedLevels = new List<SaveGameLevelData>();
        private List<SaveGameItemData> availableItems = new List<SaveGameItemData>();
        private List<SaveGameCharacterData> availableCharacters = new List<SaveGameCharacterData>();
        
        /// <summary>
        /// Per-stat objective point totals, read and changed only through GetObjsPoints and
        /// AddObjsPoints, keyed by ObjectiveDoneStat.
        /// </summary>
        private int _corruptPoints = 0;
        private int _drugPoints = 0;
        private int _stealthPoints = 0;
        private int _mysticPoints = 0;

        /// <summary>
        /// Per-stat open-item counts, overwritten rather than accumulated by SetOpenItemsCount.
        /// </summary>
        private int _corruptOpenItems = 0;
        private int _drugOpenItems = 0;
        private int _stealthOpenItems = 0;
        private int _mysticOpenItems = 0;

        /// <summary>
        /// Set by every call to MarkDirty and cleared only by MarkClean.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// A new slot starts empty, inactive and already dirty.
        /// </summary>
        public SaveGameData()
        {
            isEmpty = true;
            isActive = false;
            MarkDirty();
        }

        public bool IsEmptySaveGame { get
        {
            return isEmpty;
        } set
        {
            isEmpty = value;
            MarkDirty();
        }
        }

        public bool ActiveSaveGameData
        {
            get { return isActive; }
            set
            {
                isActive = value;
                MarkDirty();
            }
        }

        public int SlotId
        {
            get
            {
                return slotId;
            } set
            {
               slotId = value;
               MarkDirty();
        }
        }

        /// <summary>
        /// The backing field difficultyMode is declared further down, and Reset sets it back to 0.
        /// </summary>
        public int DifficultyMode { get { return difficultyMode; } set { difficultyMode = value; MarkDirty();} }

        /// <summary>
        /// Wipes progress back to an empty slot but keeps slotId, totalPlayedSec and the two
        /// display strings. It also calls FreeSave on the LevelObjectivesController instance, so
        /// that instance must exist when this runs.
        /// </summary>
        public void Reset()
        {
            isEmpty = true;
            isActive = false;
            completedLevels.Clear();
            availableItems.Clear();
            availableCharacters.Clear();
            if (doneLevelObjectives != null) // вообще то излишне. но на всякий
            {
                doneLevelObjectives.Clear();
            }

            characterType = EpisodeController.CharacterTypeE.None;
            _corruptPoints = 0;
            _drugPoints = 0;
            _stealthPoints = 0;
            _mysticPoints = 0;

            _corruptOpenItems = 0;
            _drugOpenItems = 0;
            _stealthOpenItems = 0;
            _mysticOpenItems = 0;
            difficultyMode = 0;
            LevelObjectivesController.instance.FreeSave();
            MarkDirty();
        }

        /// <summary>
        /// Ignores a level whose index is already present, so repeated calls change nothing.
        /// Otherwise it appends the level and records the current character type on it, which is
        /// None cast to int if no type has been set yet.
        /// </summary>
        public void AddAvailableLevel(LevelMeta level)
        {
            if (LevelExists(level))
            {
                return;
            }

            Debug.Log("AddAvailableLevel" + level.index);
            completedLevels.Add(new SaveGameLevelData(level.index, level.sceneName, level.humanReadableName));
            // Looks the entry up again by index instead of keeping the new object. This finds the
            // just-added entry because duplicates were rejected above.
            GetSaveGameLevelData(level.index).AddCompletedCharacter((int)characterType);
            MarkDirty();
        }

        /// <summary>
        /// A level counts as available as soon as it has any entry, completed or not.
        /// </summary>
        public bool IsLevelAvailable(int id)
        {
            return GetSaveGameLevelData(id) != null;
        }

        public bool IsLevelCompleted(int id)
        {
            var level = GetSaveGameLevelData(id); 
            if (level != null && level.IsCompleted)
            {
                return true;
            }

            return false;
        }

        private bool LevelExists(LevelMeta level)
        {
            return GetSaveGameLevelData(level.index) != null;
        }

        /// <summary>
        /// Linear search by index that returns the first match, or null if there is none.
        /// </summary>
        private SaveGameLevelData GetSaveGameLevelData(int id)
        {
            foreach (var level in completedLevels)
            {
                if (level.LevelUid == id)
                {
                    return level;
                }
            }

            return null;
        }


        /// <summary>
        /// Matches by scene name with Equals, so the comparison is exact and case-sensitive.
        /// </summary>
        private SaveGameLevelData GetSaveGameLevelData(string sceneName)
        {
            foreach (var level in completedLevels)
            {
                if (level.SceneName.Equals(sceneName))
                {
                    return level;
                }
            }

            return null;
        }


        /// <summary>
        /// Only levels already added through AddAvailableLevel can be completed. An unknown scene
        /// logs an error and changes nothing.
        /// </summary>
        public void SetLevelComplete(string sceneName)
        {
            var level = GetSaveGameLevelData(sceneName);
            if (level == null)
            {
                Debug.LogError("SetLevelComplete " + sceneName + " level not found");
                return;
            }

            // The character is recorded on every call, even for a level already completed.
            // MarkDirty runs only the first time the level flips to completed, so a new character
            // on a finished level does not raise the dirty flag.
            level.AddCompletedCharacter((int)characterType);
            if (level.IsCompleted)
            {
                return;
            }

            level.IsCompleted = true;
            MarkDirty();
        }

        /// <summary>
        /// Returns the scene of the most recently added level. With an empty list the indexer
        /// throws, so at least one level must have been added first.
        /// </summary>
        public string GetLastAvailableSceneName()
        {
            return completedLevels[completedLevels.Count - 1].SceneName;
        }

        public void DebugPrint()
        {
            Debug.Log("Available levels are:");
            foreach (var level in completedLevels)
            {
                Debug.Log("available levels " + level.LevelUid + " " + level.SceneName + " " + level.IsCompleted);
            }
        }

        public int GetObjsPoints(ObjectiveBase.ObjectiveDoneStat stat)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    return _corruptPoints;
                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    return _drugPoints;
                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    return _stealthPoints;
                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    return _mysticPoints;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Adds value to the matching total with no bounds, so a negative value subtracts. An
        /// unrecognised stat changes nothing but still marks dirty.
        /// </summary>
        public void AddObjsPoints(ObjectiveBase.ObjectiveDoneStat stat, int value)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    _corruptPoints = _corruptPoints + value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    _drugPoints = _drugPoints + value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    _stealthPoints = _stealthPoints + value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    _mysticPoints = _mysticPoints + value;
                    break;
            }
            MarkDirty();
        }
        public int GetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat stat)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    return _corruptOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    return _drugOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    return _stealthOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    return _mysticOpenItems;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Replaces the stored count rather than adding to it. An unrecognised stat still marks
        /// dirty.
        /// </summary>
        public void SetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat stat, int value)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    _corruptOpenItems = value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    _drugOpenItems = value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    _stealthOpenItems = value;
                    break;
                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    _mysticOpenItems = value;
                    break;
            }
            MarkDirty();
        }

        private EpisodeController.CharacterTypeE characterType = EpisodeController.CharacterTypeE.None;

        /// <summary>
        /// AddDoneObjectives recreates this list if it is null, and Reset skips clearing it in that
        /// case.
        /// </summary>
        private List<LevelObjective> doneLevelObjectives = new List<LevelObjective>();

        private int difficultyMode;

        public void AddDoneObjectives(LevelObjective obj)
        {
            if (doneLevelObjectives == null)
            {
                doneLevelObjectives = new List<LevelObjective>();
            }

            doneLevelObjectives.Add(obj);
            MarkDirty();
        }

        public void SetPlayerType(EpisodeController.CharacterTypeE type)
        {
            characterType = type;
            MarkDirty();
        }

        public EpisodeController.CharacterTypeE GetPlayerType()
        {
            return characterType;
        }

        public bool IsCharTypeSetted()
        {
            return characterType != EpisodeController.CharacterTypeE.None;
        }

        /// <summary>
        /// Returns the live list, so changes made through it bypass MarkDirty.
        /// </summary>
        public List<LevelObjective> GetDoneObjectives()
        {
            return doneLevelObjectives;
        }

        public void MarkClean()
        {
            isDirty = false;
        }

        public bool IsDirty()
        {
            return isDirty;
        }

        /// <summary>
        /// Also logs the slot id on every call, so each setter produces a log line.
        /// </summary>
        public void MarkDirty()
        {
            Debug.Log("Mark Dirty slot=" + SlotId);
            isDirty = true;
        }

        private string lastPlayerDate;
        private string lastAvailableLevelName;

        public string GetLastPlayedDate()
        {
            return lastPlayerDate;
        }

        public string GetLastAvailableLevelName()
        {
            return lastAvailableLevelName;
        }

        /// <summary>
        /// Stamps the local time as day-month-year hours:minutes and caches the display name of the
        /// first unfinished level. Neither field goes through MarkDirty, so this call alone leaves
        /// the dirty flag as it was.
        /// </summary>
        public void UpdatePlayerReadableInformation()
        {
            lastPlayerDate = DateTime.Now.ToString("dd-MM-yyyy HH:mm");
            lastAvailableLevelName = GetLastUnfinishedLevelIntern();
        }

        /// <summary>
        /// Returns the scene of the first entry in list order that is not completed, not the newest
        /// one. For example, with A completed and B and C not, it returns B. When every level is
        /// completed, or none exist, it logs an error and returns an empty string.
        /// </summary>
        public string GetLastUnfinishedLevel()
        {
            foreach (var level in completedLevels)
            {
                if (!level.IsCompleted)
                {
                    return level.SceneName;
                }
            }
            Debug.LogError("GetLastUnfinishedLevel unfinished level not found");

            return string.Empty;
        }


        /// <summary>
        /// Runs the same search through GetLastUnfinishedLevelData but yields the human-readable
        /// LevelName. It returns an empty string when nothing is found, and the error is still
        /// logged there.
        /// </summary>
        private string GetLastUnfinishedLevelIntern()
        {
            var data = GetLastUnfinishedLevelData();
            if (data != null)
            {
                return data.LevelName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Object form of the same search, returning null instead of an empty string.
        /// </summary>
        public SaveGameLevelData GetLastUnfinishedLevelData()
        {
            foreach (var level in completedLevels)
            {
                if (!level.IsCompleted)
                {
                    return level;
                }
            }
            Debug.LogError("GetLastUnfinishedLevel unfinished level not found");

            return null;
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove entries bypass LevelExists and
        /// MarkDirty.
        /// </summary>
        public List<SaveGameLevelData> GetAvailableLevelList()
        {
            return completedLevels;
        }
    }
}
