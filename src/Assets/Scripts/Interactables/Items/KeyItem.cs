/*
 * A key item that grants its holder a tag on pickup and withdraws it on drop. The tag is removed
 * only if the holder's inventory holds no other KeyItem with the same tag. The item offers no use
 * or aim interactions.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using System.Linq;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;

namespace Interactables.Items
{
    public class KeyItem : Base.Item
    {

        /// <summary>
        /// Tag added to the holder; also used to match other keys that grant the same tag.
        /// </summary>
        public string tagToAdd;

        int cardCount;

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

        protected override void PickupCallBack(GameObject activator, Interaction interaction)
        {
            base.PickupCallBack(activator, interaction);
            AllTheTags.AddTag(activator, tagToAdd);
        }

        protected override void DropCallback(GameObject activator, Interaction interaction)
        {
            base.DropCallback(activator, interaction);

            // Reset before counting, because the field keeps its value between drops.
            cardCount = 0;
            var objList = activator.GetComponent<CharacterInventory>().items.ToList();
            foreach (var item in objList)
            {
                // This compares the exact type name, so subclasses of KeyItem are not counted.
                if(item != null && item.GetType().ToString() == "Interactables.Items.KeyItem" && ((KeyItem)item).tagToAdd == tagToAdd)
                {
                    cardCount++;
                }
            }

            // If one other matching key is found, the count is 1 and the tag stays.
            if(cardCount == 0)
            {
                AllTheTags.RemoveTag(activator, tagToAdd);
            }
        }
    }
}
