/*
 * Decides which item prefabs chests may hand out in the current level. A singleton, loaded from
 * the pref_levelChest resource when none exists yet, holds itemPrefabs, the names from
 * disableItems, and the blocked names from LevelObjectivesController. ItemAllowed refreshes the
 * blocked list when the objectives controller reports an update, then rejects a name found in
 * either list. The other static helpers look prefabs up by index or by name.
 */
using Assets.Scripts.Ui.LevelSelect;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Containers
{
    ///<summary>
    ///Holds the lists of blocked items for giving items from ItemChestInteractable.
    ///</summary>
    public class LevelItemChest : MonoBehaviour
    {
        private static LevelItemChest _instance;
        public static LevelItemChest instance
        {
            get
            {
                if (_instance == null)
                    _instance = Instantiate((GameObject)Resources.Load("pref_levelChest")).GetComponent<LevelItemChest>();
                return _instance;
            }
            private set { _instance = value; }
        }
        /// <summary>
        /// After this, the next read of instance loads a new copy from resources unless some Awake
        /// has set _instance first.
        /// </summary>
        private static void ResetSingleton()
        {
            _instance = null;
        }

        public List<GameObject> itemPrefabs = new List<GameObject>();
        public List<GameObject> disableItems = new List<GameObject>();

        private List<string> disableNames = new List<string>();

        List<string> levelStatBlockedItems = new List<string>();

        public void Awake()
        {
            _instance = this;
            // Names are cached once here, so later changes to disableItems are not seen by
            // ItemAllowed.
            foreach (var prefab in instance.disableItems)
            {
                disableNames.Add(prefab.name);
            }
            UpdateBlokedItemsList();
        }

        public static List<string> GetBlockedItems()
        {
            return instance.levelStatBlockedItems;
        }

        void UpdateBlokedItemsList()
        {
            levelStatBlockedItems = LevelObjectivesController.instance.GetBlockedItems();
        }

        public static GameObject GetItemById(int id)
        {
            // Only the upper bound is checked. An id at or past the end returns null.
            if (id >= instance.itemPrefabs.Count)
                return null;

            return instance.itemPrefabs[id];
        }

        public static bool ItemAllowed(string prefName)
        {
            // If blocked list updatd, update it.
            if (LevelObjectivesController.instance.BlockedListUpdated)
            {
                // Reading instance here creates the singleton from resources on first use.
                instance.UpdateBlokedItemsList();
            }


            bool unlock = true;

            if (instance == null)
                return false;

            // Matching is by exact prefab name. A name in disableNames or in the level's blocked
            // list is rejected, and any other name is allowed.
            if (instance.disableNames.Contains(prefName))
            {
                Debug.Log("Blocked");
                return false;
            }

            // Check level stats
            if (instance.levelStatBlockedItems.Contains(prefName))
            {
                Debug.Log("Blocked");
                return false;
            }

            return unlock;
        }

        public static GameObject GetPrefabByStringItemPrefab(string prefName)
        {

            GameObject item = null;

            if (instance == null)
                return null;

            // The loop does not stop at a match, so with duplicate names the last match is
            // returned. No match returns null.
            foreach (var itemPrefab in instance.itemPrefabs)
            {
                if (itemPrefab.name.ToString().Equals(prefName))
                {
                    item = itemPrefab;
                }
            }

            return item;
        }
    }
}
