/*
 * Serves as the abstract base for items that characters pick up, carry in an inventory and use.
 * Awake collects renderers, colliders, the rigidbody and a center hook, builds localized labels
 * and the drop and pickup interactions, and rebuilds those interactions whenever the localization
 * manager raises its localize event. Characters query GetInteractions while the item lies in the
 * world and GetUseInteractions while it is held; subclasses fill the remaining slots through three
 * abstract getters. Picking up runs through the pickup animation callback into the inventory.
 * MarkTaken, UnMarkTaken and DestroyIt switch colliders, renderers and physics between the carried
 * and world states.
 */
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;
using Ui.Ingame;
using UnityEngine;

namespace Interactables.Items.Base
{
    [RequireComponent(typeof(Collider))]
    public abstract class Item : MonoBehaviour, InteractionSource, HitReactable
    {
        public enum ItemTypeE
        {
            Default,
            Throwable,
            AttachRope,
            ThrowableContainer
        }

        public string ItemName = "DefaultName";

        [ReadOnly]
        public string ItemCraftId = "default_item_name";

        public Sprite iconSprite;
        public string pickupContextHelp;
        public string dropContextHelp = "Drop";
        public string useContextHelp = "Use";

        [ReadOnly]
        public int chargesLeft = -1;

        public bool undropppable;
        public bool usebleInOtherObj;
        public bool noHideMesh;
        public bool canFlip;

        public string TwitchUserID;


        public Item secondaryItemScript;

        private List<Renderer> _rendList;
        private List<Collider> _colliders;
        protected Rigidbody _rb;
        private Transform _center;

        /// <summary>
        /// GetInteractions checks this flag to decide whether the pickup interaction is offered;
        /// only MakePickable writes it.
        /// </summary>
        protected bool pickable = true;
        /// <summary>
        /// Written only by SetPickable; GetInteractions reads pickable, not this field.
        /// </summary>
        public bool isPickable = true;
        public Transform cashedTransform;
        protected InteractableObject io;
        public CharacterInventory owner;
        protected GenericInteraction dropInteraction;
        protected GenericInteraction pickupInteraction;
        private bool isTaken;
        public ItemTypeE itemType;
        private BoxCollider _collider;

        /// <summary>
        /// These arrays are reused, so each call to GetUseInteractions or GetInteractions
        /// overwrites the previous result. Use slots are 0 drop, 1 inventory use and 2 aim; world
        /// slots are 0 pickup and 1 world use. Slots with no interaction hold null.
        /// </summary>
        private Interaction[] _useInteractionsCache = new Interaction[3];
        private Interaction[] _interactionsCache = new Interaction[2];

        private DynamicLocalizedString pickupContextHelpDLString;
        private DynamicLocalizedString dropContextHelpDLString;
        public DynamicLocalizedString useContextHelpDLString;

        public virtual void Awake()
        {
            cashedTransform = transform;
            _rendList = new List<Renderer>();
            // Renderers on objects tagged IGNORE_RENDER_DISABLE are left out of the list, so
            // hiding, revealing or destroying the item never toggles them.
            foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>().ToList())
            {
                if (!rend.gameObject.HasTag("IGNORE_RENDER_DISABLE"))
                {
                    _rendList.Add(rend);
                }
            }

            _colliders = GetComponents(typeof(Collider)).Select((c) => (Collider) c).ToList();
            io = GetComponent<InteractableObject>();
            _rb = GetComponent<Rigidbody>();
            gameObject.FindOrCreateChildTransform("CenterHook", ref _center, new Vector3(0,0,0));
            // RequireComponent guarantees at least one collider, so the first collider's bounds
            // center positions the hook that GetCenterPoint returns.
            _center.transform.position = _colliders.FirstOrDefault().bounds.center;

            _collider = gameObject.GetComponent<BoxCollider>();

            pickupContextHelpDLString = new DynamicLocalizedString(pickupContextHelp.Trim(),
                LocalizationStrings.Category_Interactable);
            dropContextHelpDLString = new DynamicLocalizedString(dropContextHelp.Trim(),
                LocalizationStrings.Category_Interactable);
            useContextHelpDLString = new DynamicLocalizedString(useContextHelp.Trim(),
                LocalizationStrings.Category_Interactable);
            
            CreateInteractions();
            // Because of this subscription, a language change rebuilds both interactions from the
            // current localized label values.
            I2.Loc.LocalizationManager.OnLocalizeEvent += CreateInteractions;


            // An unchanged craft id only logs an error; Awake still completes.
            if (ItemCraftId.Equals("default_item_name"))
            {
                Debug.LogError("Item " + gameObject.name + " has not correct identificator");
            }

        }

        public void SetPickable()
        {
            // Despite its name, this always disables pickup by clearing both isPickable and
            // pickable.
            isPickable = false;
            MakePickable(isPickable);
        }

        public virtual void CreateInteractions()
        {
            dropInteraction = new GenericInteraction(dropContextHelpDLString.Value, InteractionType.PICK_UP, io,
                DropCallback);
            pickupInteraction = new GenericInteraction(pickupContextHelpDLString.Value, InteractionType.PICK_UP, io,
                PickupCallBack, 2);
        }

        public virtual void OnDeselectItem()
        {
        }

        public BoxCollider GetCollider()
        {
            return _collider;
        }

        protected abstract Interaction GetInventoryUseInteraction();

        protected abstract Interaction GetWorldUseInteraction();

        public IEnumerable<Interaction> GetUseInteractions()
        {
            if (undropppable)
            {
                _useInteractionsCache[0] = null;
            }
            else
            {
                _useInteractionsCache[0] = dropInteraction;
            }

            _useInteractionsCache[1] = GetInventoryUseInteraction();
            // When this item has no inventory use of its own, the secondary item script may supply
            // one.
            if (_useInteractionsCache[1] == null && secondaryItemScript != null)
                _useInteractionsCache[1] = secondaryItemScript.GetInventoryUseInteraction();

            _useInteractionsCache[2] = GetInventoryUseAim();

            return _useInteractionsCache;
        }

        protected abstract Interaction GetInventoryUseAim();

        public IEnumerable<Interaction> GetInteractions(CharacterBase usr)
        {
            // Pickup is offered only when the item is pickable, not already taken, and the user is
            // not carrying a liftable.
            if (pickable && !isTaken && usr.carrier.CurrentLiftable == null)
            {
                _interactionsCache[0] = pickupInteraction;
            }
            else
            {
                _interactionsCache[0] = null;
            }

            _interactionsCache[1] = GetWorldUseInteraction();
            return _interactionsCache;
        }

        public void SetMeshActive(bool value)
        {
            if (_rendList != null)
            {
                foreach (Renderer _renderer in _rendList)
                {
                    _renderer.enabled = value;
                }
            }
        }

        public void MarkTaken(CharacterInventory characterInventory)
        {
            owner = characterInventory;
            // Disabling colliders, hiding renderers and making the body kinematic keeps a carried
            // item unseen and out of collisions. UnMarkTaken reverses each of these steps.
            _colliders.ForEach(c => c.enabled = false);
            SetMeshActive(false);
            if (_rb != null)
            {
                _rb.isKinematic = true;
            }

            isTaken = true;
        }

        public virtual void SetPositionInInventory()
        {
            
        }

        public virtual void FlipItem(int dir)
        {
            
        }

        public void DestroyIt()
        {
            // Hides and disables the item, turns off its highlights and removes its HUD without
            // destroying the GameObject; owner is left as it is.
            _colliders.ForEach(c => c.enabled = false);

            if (_rendList != null)
            {
                foreach (Renderer _renderer in _rendList)
                {
                    _renderer.enabled = false;
                }
            }

            foreach (ItemHighlight _highlight in GetComponentsInChildren<ItemHighlight>())
            {
                _highlight.Disable();
            }

            MakePickable(false);
            io.DestroyHud();
            isTaken = false;
        }

        public void UnMarkTaken()
        {
            owner = null;
            _colliders.ForEach(c => c.enabled = true);
            if (_rendList != null)
            {
                foreach (Renderer _renderer in _rendList)
                {
                    _renderer.enabled = true;
                }
            }

            if (_rb != null)
            {
                _rb.isKinematic = false;
            }

            isTaken = false;
            io.inInventory = false;
        }

        public void MakePickable(bool newValue)
        {
            pickable = newValue;
        }


        public bool ItemPicked()
        {
            // Also returns false when the owning inventory component is disabled or its object is
            // inactive.
            return owner != null && owner.isActiveAndEnabled;
        }

        protected virtual void PickupCallBack(GameObject activator, Interaction interaction)
        {
            // The item is not taken here; it is added only when the animation system invokes
            // OnPickupAnimationCallback with the inventory.
            activator.GetComponent<CharacterAnimations>()
                .ShowItemPickup(activator.GetComponent<CharacterInventory>(), OnPickupAnimationCallback);
        }

        protected virtual void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            // If the item already has an owner when the callback runs, it is not taken a second
            // time.
            if (owner != null)
            {
                return;
            }

            // Unity's bool conversion also rejects an inventory whose object has been destroyed.
            if (inventory)
            {
                inventory.TakeItem(this, true);
                io.inInventory = true;
            }
        }

        protected virtual void DropCallback(GameObject activator, Interaction interaction)
        {
            CharacterInventory inv = activator.GetComponent<CharacterInventory>();
            inv.DropCurrentItem();
        }

        public void Consume()
        {
            Destroy(gameObject);
        }

        public Transform GetCenterPoint()
        {
            return _center;
        }

        protected Interaction GetItemToTargetInteraction<T>(ItemToInteractableInteraction<T> interaction) where T : MonoBehaviour, ItemTarget
        {
            // Finds the first target near the owner whose type matches. If one accepts this item,
            // the same interaction object is updated with that target and returned; otherwise the
            // method returns null.
            ItemTarget targetObj = GetTarget(interaction.itemTargetType);

            if (targetObj == null || !targetObj.CanBeAffectedBy(this))
            {
                return null;
            }

            interaction.SetOutlinedTarget(targetObj.interactableObject);
            interaction.SetTarget((T) targetObj);

            return interaction;
        }

        protected IEnumerable<ItemTarget> GetAvailableTargets()
        {
            // Requires owner to be set and to carry a PlayerChacracterSensor; only objects within
            // 2.5 units are searched.
            IEnumerable<InteractableObject> intObjs = owner.GetComponent<PlayerChacracterSensor>().GetInteractableObjectsInRange(2.5f);

            return intObjs.SelectMany((o) => o.GetItemTargets());
        }

        protected ItemTarget GetTarget(System.Type targetType)
        {
            // IsInstanceOfType lets targets of derived types match as well.
            return GetAvailableTargets().FirstOrDefault(targetType.IsInstanceOfType);
        }

        public virtual void HitReactionCallback(GameObject hitObj)
        {
        }

        private void OnLocalizationEvent()
        {
           
        }


        public void DestroyItem()
        {
            // The index and sprite are read before the inventory call, so the icon removed matches
            // the item that was current on entry.
            int idIcon = owner.currentItemIndex;

            Sprite s = iconSprite;

            owner.inventory.DestoryCurrentItem();
            
            IngameUi.instance.inventoryUi[owner.inventory.playerID].DestroyIcon(idIcon, s);
        }
    }
}
