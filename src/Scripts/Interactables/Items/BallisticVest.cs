/*
 * Passive armor item that absorbs damage while held. On pickup it subscribes to the holder's
 * damage event. Each hit then loses up to damageToBlock and costs the vest the full incoming
 * amount in durability. It unsubscribes on drop, or destroys itself through the holder's inventory
 * once durability runs out.
 */
using Characters;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
    public class BallisticVest : Item
    {
        private float curDurability;

        private CharacterHealth ownerHp;

        public float damageToBlock = 2;
        public float maxDurability = 2;

        public override void Awake()
        {
            base.Awake();
            curDurability = maxDurability;
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        protected override void PickupCallBack(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.PickupCallBack(activator, interaction);
            ownerHp = activator.GetComponent<CharacterHealth>();
            // The subscription lives only while held; DropCallback removes it and clears ownerHp.
            ownerHp.onReceiveDamage += OnReceiveDamage;
        }

        protected override void DropCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.DropCallback(activator, interaction);
            ownerHp.onReceiveDamage -= OnReceiveDamage;
            ownerHp = null;
        }

        private void OnReceiveDamage(CharacterHealth ownerHp, ref float damageAmount)
        {
            // Durability drops by the full incoming damage. With the defaults, a hit of 3 costs 2
            // durability and the holder takes 1, while a hit of 1 is fully absorbed.
            curDurability -= damageAmount;
            damageAmount = Mathf.Clamp(damageAmount - damageToBlock, 0, damageAmount);

            CheckVestDurability();
        }

        private void CheckVestDurability()
        {
            // A small tolerance treats float remainders near zero as worn out.
            if (curDurability <= 0.001)
            {
                ownerHp.onReceiveDamage -= OnReceiveDamage;
                ownerHp.GetComponent<CharacterInventory>().DestroyItem(this);
            }

        }
    }
}
