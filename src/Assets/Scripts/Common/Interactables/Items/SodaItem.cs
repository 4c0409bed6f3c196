/*
 * Gives the held soda to the nearest living actor standing close to the item, making that actor
 * say a localized phrase, and then removes the soda from the giver's inventory. The inventory
 * interaction is offered only while such an actor exists and the soda has not been given yet.
 * `GetTarget` is run twice: once to decide whether to offer the interaction, and again in `Use`,
 * so the actor that finally gets the soda is whoever is nearest at that moment.
 */
namespace Interactables.Items
{
    using Assets.Scripts.Audio;
    using Interactables.Base;
    using Interactables.Base.Interactions;
    using Interactables.Items.Base;
    using System.Linq;
    using Ui;
    using UnityEngine;

    public class SodaItem : Item
    {
        public CharacterEffect characterEffect;
        public string phrase;

        private Actor _target;
        private bool _giveSoda;

        protected override Interaction GetInventoryUseInteraction()
        {
            Actor target = GetTarget();

            if (target == null)
            {
                return null;
            }
            else
            {
                // After `GiveSoda` sets this flag the interaction is never offered again, even if
                // the item still exists.
                if (_giveSoda) return null;
                return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE_ITEM, target.GetComponent<InteractableObject>(), Use, 0);
            }
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }

        private void Use(GameObject activator, Interaction interaction)
        {
            // The target is looked up again rather than reused from the offer, because actors may
            // have moved or died in between.
            _target = GetTarget();

            if (_target != null)
            {
                GiveSoda();

                CharacterInventory characterInventory = activator.GetComponent<CharacterInventory>();
                // The item is taken from the activator's inventory, not from `owner`, so the soda
                // is consumed from whoever triggered the use.
                characterInventory.DestoryCurrentItem();
            }

        }

        private void GiveSoda()
        {
            _giveSoda = true;

            _target.hud.Say(LocalizationStrings.Get(phrase, LocalizationStrings.Category_FSM));
        }

        /// <summary>
        /// Collects actors within 2 units of the item and drops the dead ones. It then orders the
        /// rest by distance to the owner's player character, so the closest to the player wins
        /// rather than the closest to the item. It returns null when no one qualifies.
        /// </summary>
        private Actor GetTarget()
        {
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f)
                .Where((a) => { return !a.health.IsDead(); })
                .OrderBy((ino) => { return Vector3.Distance(pc.transform.position, ino.transform.position); })
                .FirstOrDefault();
        }
    }
}
