/*
 * Pays a nearby living character with money held by the player. Without an FSM, the payment
 * consumes the item, marks the character as paid and announces it. With an FSM, it switches the
 * character's behavior and may hand the item over. The target is looked up both when the
 * interaction is offered and when it runs, and if no target exists at run time the item is simply
 * dropped.
 */
using System.Linq;
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using NodeCanvas.StateMachines;
using Assets.Scripts.TwitchControllers;

namespace Interactables.Items {
	public class PayItem : Item {

		public CharacterEffect characterEffect;
		private Actor _target;
		public FSM fsm;

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
		{
			Actor target = GetTarget();
			if (target == null) {
				return null;
			}
			return new Interactables.Base.Interactions.GenericInteraction(useContextHelpDLString.Value, InteractionType.USE_ITEM, target.GetComponent<Interactables.Base.InteractableObject>(),
																		  Use);
		}

		protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
		{
			return null;
		}

		private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
		{
			// Looked up again because the actor may have moved away or died since the interaction
			// was offered.
			_target = GetTarget();
			if (_target != null) {
				PayCharacter(activator, interaction);
			}else {
				var charInv = activator.GetComponent<CharacterInventory>(); 
				charInv.DropCurrentItem(); 
			}
		}

		private void PayCharacter(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
		{
			if (fsm == null) {
				var charInv = activator.GetComponent<CharacterInventory>(); 
				charInv.DestoryCurrentItem(); 
				_target.hud.ShowDollarSign();
                PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.AddTag(_target.gameObject, "PAYED");
				Messenger.episode.Publish(new PayActorMessage(_target));
				// Twitch credit is recorded only when a TwitchController exists.
				if (TwitchController.Instance != null)
				{
					// The sponsor action is credited to this item's Twitch user ID.
					TwitchController.Instance.AddTwitchAction(TwitchUserID, Assets.Scripts.TwitchControllers.TwitchAction.TwitchActionE.Sponsor); 
				}
			}else
			{
				// Actors whose AI is tagged SPECIAL or BOSS ignore the payment, and the payer
				// keeps the item.
				if (!_target.ai.CompareTag("SPECIAL") && !_target.ai.CompareTag("BOSS")){
				_target.ai.SetNewBehavior(fsm);
				// Roughly a 30 percent chance: a roll above 0.7 passes the item to the target, who
				// takes it; any other roll destroys it.
				if (Random.RandomRange(0f,1f)>0.7)
				{
					activator.GetComponent<CharacterInventory>().DropItem(this); 
					_target.inventory.TakeItem(this, true); 
				}else
				{
					var charInv = activator.GetComponent<CharacterInventory>(); 
					charInv.DestoryCurrentItem(); 
				}
				}
			}			

		}

		private Actor GetTarget()
		{
			// Unlike the other items, this one ranks candidates by distance to the player
			// character whose ID matches the owner's playerID.
			var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
			var targets = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(transform.position, 2f).Where(a => !a.health.IsDead()).OrderBy(ino => Vector3.Distance(pc.transform.position, ino.transform.position));
			return targets.FirstOrDefault();
		}
	}
}
