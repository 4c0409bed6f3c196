/*
 * Gives out one item from a container. Awake picks a random prefab from itemPrefabs and localizes
 * the prompt. GetInteractions offers a USE interaction while the container is unused and has a
 * prefab. DropItemCallback fires OnGetItem and picks a fresh random prefab. It spawns the prefab
 * with physics on at dropPosition or at the container, registers it with the episode's
 * interactables and marks the container used. Subclasses override DropItemCallback and share io,
 * isUsed and activeItemPrefab.
 */
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Other;
using Ui;
using UnityEngine.Events;
using Interactables.Base;

namespace Interactables.Containers
{
    public class ItemContainerInteractable : MonoBehaviour, InteractionSource
    {
        /// <summary>
        /// Invoked in list order on each drop; null entries are skipped.
        /// </summary>
        public List<UnityEvent> OnGetItem = new List<UnityEvent>();
        public string takeItemContextHelp;
        protected GameObject activeItemPrefab;
        public List<GameObject> itemPrefabs;
        public GameObject dropPosition;
        public bool useDropPos = false;
        public PosterInteractable poster;


        protected InteractableObject io;

        protected bool isUsed;

        DynamicLocalizedString takeItemContextHelpDLString;
        /// <summary>
        /// Kept disabled in Awake until an item has been taken, then enabled at the end of
        /// DropItemCallback.
        /// </summary>
        [Tooltip("BoxCollider used as position of body and disabling item drop from containers without view")]
        public BoxCollider hideBodyGO;


        List<string> blockedItems;

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            // Picked early because GetInteractions needs a non-null activeItemPrefab before it
            // offers the interaction.
            if (itemPrefabs.Count > 0)
                activeItemPrefab = itemPrefabs[Random.Range(0, itemPrefabs.Count)];

            takeItemContextHelpDLString = new DynamicLocalizedString(takeItemContextHelp, LocalizationStrings.Category_Interactable);

            if (hideBodyGO != null)
                hideBodyGO.enabled = false;
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed == true || activeItemPrefab == null || itemPrefabs.Count == 0)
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

        public virtual void DropItemCallback(GameObject activator, Interaction interaction)
        {
            foreach (var eftEvent in OnGetItem)
            {
                if (eftEvent == null) continue;
                eftEvent.Invoke();
            }

            // Picks the prefab again, so the dropped item need not be the one chosen in Awake.
            GetActiveItemPrefab();

            var prefab = GameObject.Instantiate(activeItemPrefab);
            prefab.transform.position = dropPosition == null ? transform.position : dropPosition.transform.position;
            prefab.transform.rotation = Quaternion.identity;

            var prefabIo = prefab.GetComponent<InteractableObject>();
            Rigidbody rg = prefab.GetComponent<Rigidbody>();
            // The dropped prefab must carry a Rigidbody, which is made non-kinematic so the item
            // falls.
            rg.isKinematic = false;

            EpisodeController.instance.interactables.RegisterInteractabe(prefabIo);

            SetUsed();

            if (hideBodyGO != null)
                hideBodyGO.enabled = true;
        }

        public void SetUsed()
        {
            isUsed = true;
        }

        /// <summary>
        /// With an empty list, the previous choice stays in place.
        /// </summary>
        protected void GetActiveItemPrefab()
        {
            if (itemPrefabs.Count > 0)
            { 
                activeItemPrefab = itemPrefabs[Random.Range(0, itemPrefabs.Count)];
            }
        }

        void CheckValidItems()
        {
            List<GameObject> blocked = new List<GameObject>();
        }
    }
}
