/*
 * Records one level's progress in a save: its index, scene and display name, a best score, a best
 * time, a completed flag, and the distinct character type ids it was completed with. Score only
 * ever rises and Time only falls once set, so callers can assign every run's result and the record
 * keeps the best.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Engine.SaveGame
{
    [Serializable]
    public class SaveGameLevelData
    {
        private int level_uid;
        private string levelName;
        private string sceneName;
        private int score;
        private int time;
        private List<int> completedWithCharacter;
        private bool isCompleted;

        public SaveGameLevelData(int uid, string scene, string lvName)
        {
            level_uid = uid;
            sceneName = scene;
            levelName = lvName;
            completedWithCharacter = new List<int>();
        }

        /// <summary>
        /// Keeps the highest value. For example, with 50 stored, assigning 40 leaves 50 and
        /// assigning 70 stores 70; values at or below the stored one are ignored.
        /// </summary>
        public int Score
        {
            get
            {
                return score;
            } 
            set {
                if (value > score)
                {
                    score = value;
                }
            }
        }

        /// <summary>
        /// Zero means no time yet, so the first assignment is taken as is. After that only a
        /// positive, smaller value replaces it: starting from 0, assigning 90 stores 90, then 120
        /// is ignored and 60 stores 60.
        /// </summary>
        public int Time
        {
            get
            {
                return time;
            }
            set
            {
                if (time == 0)
                {
                    time = value;
                }
                else if (value > 0 && value < time)
                {
                    time = value;
                }
            }
        }

        /// <summary>
        /// Exposes the live list, so adding through it skips the duplicate check in
        /// AddCompletedCharacter.
        /// </summary>
        public List<int> CompletedWithCharacter
        {
            get { return completedWithCharacter; }
        }

        /// <summary>
        /// Keeps the ids distinct, in the order each character was first recorded.
        /// </summary>
        public void AddCompletedCharacter(int id)
        {
            if (!completedWithCharacter.Contains(id))
            {
                completedWithCharacter.Add(id);
            }
        }

        public int LevelUid { get { return level_uid; } set { level_uid = value; } }

        public string SceneName { get { return sceneName; } set { sceneName = value; } }
        public string LevelName { get { return levelName; } set { levelName = value; } }

        public bool IsCompleted { get { return isCompleted; } set { isCompleted = value; } }
    }
}
