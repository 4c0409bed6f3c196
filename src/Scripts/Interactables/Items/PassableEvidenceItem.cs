/*
 * Plants an evidence item on a nearby living character and reports that character to the police.
 * The inventory interaction picks the living actor within 2 units that is nearest the player, then
 * filters it by the police tag and an optional name match. Use drops the item and makes the target
 * pick it up. It then publishes a police report and an item-use message.
 */
using System.Linq;
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace Interactables.Items {
	public class PassableEvidenceItem : Item {

		private Actor targetActor;
		public Actor specifiedTarget;
		/// <summary>
		/// When false, the item offers no inventory interaction at all.
		/// </summary>
		public bool canUseOnCharacters = true;

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
		{
			if (!canUseOnCharacters) {
				return null;
			}
			targetActor = GetTarget();

            // Actors tagged POLICE cannot receive planted evidence.
            if (targetActor == null||AllTheTags.HasTag(targetActor.gameObject, "POLICE")) {
				return null;
			}
            // Name containment lets copies match: an instance named Guard(Clone) passes for a
            // specified target named Guard.
            if (specifiedTarget != null&&!targetActor.name.Contains(specifiedTarget.name)) {
				return null;
			}
			Interactables.Base.Interactions.Interaction newInteraction = new TargetedInteraction<Actor>(useContextHelpDLString.Value,
			                                                                                            InteractionType.USE_ITEM, targetActor != null ? targetActor.interactable : null, Use, 0, targetActor);
			if (!canUseOnCharacters) {
				newInteraction.hideOverPlayerUI = true;
			}
			return newInteraction;
		}

		protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
		{
			return null;
		}

		private Actor GetTarget()
		{
			var pc = EpisodeController.instance.characters.GetPlayerCharacter(0);
			// Candidates must lie within 2 units of the item but are ranked by distance to player
			// 0, so the one closest to the player wins.
			var targets = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f).Where(a => !a.health.IsDead()).OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position));
			return targets.FirstOrDefault();
		}

		private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction, Actor target)
		{
			owner.animations.ShowPickupAnim();
			// Dropping first puts the item into the world so the target's pick-up interaction
			// below can take it.
			DropCallback(activator, interaction);
			// Asks this item for its pick-up interaction as seen by the target's character, then
			// runs it for the target so the evidence ends up on them.
			Interactables.Base.Interactions.Interaction pickUpInteraction = GetInteractions(target.GetComponent<CharacterBase>()).FirstOrDefault(i => i.GetInteractionType() == InteractionType.PICK_UP);
			if (pickUpInteraction != null) {
				pickUpInteraction.ActivateInteraction(target.gameObject);
			}
			Messenger.episode.Publish(new PoliceReportMessage(null, null, target, true));
			Messenger.episode.Publish(new UseItemMessage(this));
		}
	}
}
