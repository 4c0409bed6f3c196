/*
 * Spawns a run of characters when used. GetInteractions offers a USE interaction until isUsed is
 * set, and DropItemCallback or Spawn start SpawnProces. SpawnProces shows the door, spawns
 * spawnCount characters at dropPosition cycling through spawnChars, and waits eventCooldown
 * seconds after each. It then hides the door, fires OnSpawnEndEvents and, when ForceAchievement is
 * set, reports the achievement id.
 */
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;
using System.Collections;
using Ui;
using UnityEngine.Events;
using Interactables.Base;

namespace Interactables.Containers
{
    public class ItemSpawnerInteractable : MonoBehaviour, InteractionSource
    {
        public string takeItemContextHelp;
        protected GameObject activeItemPrefab;
        public GameObject dropPosition;
        public List<GameObject> spawnChars;
        public GameObject door;
        public List<UnityEvent> OnGetItem = new List<UnityEvent>();
        private InteractableObject io;
        private SpawnEvent se;
        protected bool isUsed;
        /// <summary>
        /// Total characters spawned per run, independent of how many entries spawnChars holds.
        /// </summary>
        public int spawnCount;
        public float eventCooldown = 2f;
        private int currentCount = 0;

        DynamicLocalizedString takeItemContextHelpDLString;

        public List<UnityEvent> OnSpawnEndEvents = new List<UnityEvent>();
        public bool ForceAchievement = false;
        public Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState id;
        

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            se = GetComponent<SpawnEvent>();
            takeItemContextHelpDLString = new DynamicLocalizedString(takeItemContextHelp, LocalizationStrings.Category_Interactable);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed == true)
                return new List<Interaction>();

            var res = new List<Interaction>();
            res.Add(new GenericInteraction(
                takeItemContextHelpDLString.Value,
                InteractionType.USE,
                io,
                DropItemCallback,
                6 // Bonus priority to prevent picking up involuntary other interactables
            ));

            return res;

        }

        IEnumerator SpawnProces()
        {
            int listCount = 0;

            if (door != null)
                door.SetActive(true);

            // Example: with two entries in spawnChars and spawnCount 5, entries 0, 1, 0, 1, 0 are
            // spawned, because listCount wraps back to 0 at the end of the list.
            for (int i = 0; i < spawnCount; i++)
            {
                EpisodeController.instance.characters.Spawn(spawnChars[listCount], dropPosition.transform.position);

                listCount++;
                if (listCount >= spawnChars.Count)
                    listCount = 0;

                // The wait follows every spawn, including the last, so the door closes
                // eventCooldown seconds after the final character. currentCount counts completed
                // waits.
                yield return new WaitForSeconds(eventCooldown);
                currentCount++;
            }

            if (door != null)
                door.SetActive(false);

            foreach (UnityEvent eftEvent in OnSpawnEndEvents)
            {
                if (eftEvent == null) continue;
                eftEvent.Invoke();
            }

            // If no achievement controller instance exists, the report is skipped.
            if (ForceAchievement && Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance != null)
            {
                Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance.ProcessAchievement(id);
            }
        }

        /// <summary>
        /// The isUsed guard means repeated calls start only one run. Setting it also stops the USE
        /// interaction from being offered.
        /// </summary>
        public virtual void Spawn()
        {
            if (isUsed)
                return;

            isUsed = true;
            StartCoroutine(SpawnProces());
        }

        /// <summary>
        /// Starting the coroutine runs SpawnProces up to its first wait, so the first character is
        /// spawned before isUsed is set here.
        /// </summary>
        public virtual void DropItemCallback(GameObject activator, Interaction interaction)
        {
            StartCoroutine(SpawnProces());
            isUsed = true;
        }
    }
}
