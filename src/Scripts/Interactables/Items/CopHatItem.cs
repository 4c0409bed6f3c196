/*
 * A wearable item that gives its holder the tag named by TagToAdd. The tag is added on Awake when
 * the hat already sits under a CharacterInventory, and again after the pickup animation finishes.
 * It is removed from the activator when the hat is dropped. The item offers no use or aim
 * interactions.
 */
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Items
{
    public class CopHatItem : Item
    {
        public string TagToAdd;
        public override void Awake()
        {
            base.Awake();
            CharacterInventory owner = this.gameObject.GetComponentInParent<CharacterInventory>();
            if (owner != null)
            {
                AddTag(owner);
            }
        }
        
        protected override Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
        
        protected override void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            base.OnPickupAnimationCallback(inventory);
            AddTag(inventory);
        }
        
        void AddTag(CharacterInventory inventory)
        {
            // The check stops Awake and the pickup callback from adding the same tag twice to one
            // holder.
            if (!AllTheTags.HasTag(inventory.gameObject, TagToAdd))
            {
                AllTheTags.AddTag(inventory.gameObject, TagToAdd);
            }
        }

        protected override void DropCallback(GameObject activator, Interaction interaction )
        {
            base.DropCallback(activator, interaction );
            // Removal is skipped when the dropper does not carry the tag.
            if (AllTheTags.HasTag(activator, TagToAdd))
            {
                AllTheTags.RemoveTag(activator, TagToAdd);
            }
        }

    }
}
