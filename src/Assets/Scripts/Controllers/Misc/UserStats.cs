using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Misc
{
    // The player's unique achievement progress (levels cleared with "kill all", hidden tasks done), kept by the store's subclass.
    public abstract class UserStats
    {
        /// <summary>
        /// Set by the store subclass when it initialises. It is null before that.
        /// </summary>
        public static UserStats Instance { get; protected set; }

        protected readonly HashSet<int> killAllLevels = new HashSet<int>();
        protected readonly HashSet<string> hiddenTasks = new HashSet<string>();

        // True when this level is counted for the first time.
        public bool AddKillUnique(int id)
        {
            // HashSet.Add returns false for a duplicate, so a repeated id neither saves nor
            // counts.
            if (!killAllLevels.Add(id))
            {
                return false;
            }
            Save();
            return true;
        }

        // True when this hidden task is counted for the first time.
        public bool AddHiddenUnique(string id)
        {
            // Null or empty task ids are never recorded.
            if (string.IsNullOrEmpty(id) || !hiddenTasks.Add(id))
            {
                return false;
            }
            Save();
            return true;
        }

        /// <summary>
        /// Called after each new entry is added.
        /// </summary>
        protected abstract void Save();
    }
}
