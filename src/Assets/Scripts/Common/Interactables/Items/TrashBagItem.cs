/*
 * A single-use bag that hides the nearest dead body. Its inventory interaction is always offered.
 * `Use` finds a dead actor within 2 units of the bag, taking the one closest to the owner's player
 * character. If none is found, the owner says a localized hint and the bag is kept. Otherwise the
 * owner plays the pickup animation, the body is marked as bagged and its reported tag is removed,
 * and the bag is destroyed from the owner's inventory.
 */
namespace Interactables.Items
{
    using Assets.Scripts.Audio;
    using Interactables.Base;
    using Interactables.Base.Interactions;
    using Interactables.Items.Base;
    using PigeonCoopToolkit.AllTheTags.Internal;
    using System.Linq;
    using UnityEngine;

    public class TrashBagItem : Item
    {
        private Actor targetActor;
        private Ui.DynamicLocalizedString needDeadBody;

        public override void Awake()
        {
            base.Awake();
            // The hint string is built in `Awake` after the base setup, so it exists before any
            // use can run.
            needDeadBody = new Ui.DynamicLocalizedString("I need a dead body", Ui.LocalizationStrings.Category_Interactable);
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE_ITEM, this.io, Use);
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }

        private Actor GetTarget()
        {
            PlayerCharacter pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // This is the mirror of the soda target search: only actors whose health reports dead
            // qualify. Distance is measured from the owner's player character, not from the bag.
            return EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f)
                .Where((a) => { return a.health.IsDead(); })
                .OrderBy((ino) => { return Vector3.Distance(pc.transform.position, ino.transform.position); })
                .FirstOrDefault();
        }

        private void Use(GameObject activator, Interaction interaction)
        {
            this.targetActor = GetTarget();

            if (targetActor == null)
            {
                // With no body in range the method returns here, so the bag is not consumed and
                // can be tried again.
                owner.hud.Say(needDeadBody.Value);
                return;
            }

            //Bag it!
            owner.animations.ShowPickupAnim();
            targetActor.animations.MarkInBag();
            // Both tag changes are applied to the body's game object, so `BODY_BAGGED` is added
            // and `REPORTED` is removed for whatever reads those tags.
            AllTheTags.AddTag(targetActor.gameObject, "BODY_BAGGED");
            AllTheTags.RemoveTag(targetActor.gameObject, "REPORTED");
            owner.inventory.DestoryItem(this);
        }
    }
}
