/*
 * Models a carried bottle that can be spiked near a poison source and then handed to the nearest
 * living actor. GetInventoryUseInteraction picks one of two actions. While the bottle is
 * unpoisoned and a PoisonInteractable lies within 2 units, it offers Poison. Otherwise it offers
 * Use on the nearest living actor, or nothing at all. Poison only sets the _poisoned flag, which
 * hides the poison option and adds a marker to the use prompt. Use looks up the target again and
 * either tags that actor through GiveBooze or drops the item.
 */
using Assets.Scripts.Controllers.Game.AchievementController;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags;
using UnityEngine;
using System.Linq;
using Interactables.Base.Misc;

namespace Interactables.Items
{
    public class PoisonedBoozeItem : Interactables.Items.Base.Item
    {
        public CharacterEffect characterEffect;

        /// <summary>
        /// Actor chosen at the moment Use runs and read by GiveBooze; it is looked up again rather
        /// than taken from the prompt, so it may differ from the actor the prompt showed.
        /// </summary>
        private Actor _target;
        private bool _poisoned;

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            var poisonMedicine = GetPoisoningInteractable();
            // Poisoning takes priority over giving: while a poison source is in reach and the
            // bottle is clean, no give prompt is offered. Once _poisoned is set, this branch is
            // never taken again.
            if(poisonMedicine != null && !_poisoned)
            {
                return new GenericInteraction(poisonMedicine.GetComponent<PoisonInteractable>().contextHelpDLstring.Value, InteractionType.USE, poisonMedicine, Poison, 5);
            }

            var targetActor = GetTarget();
            if (targetActor == null)
                return null;

            // Appends the POISONED marker to the prompt text once Poison has run.
            return new GenericInteraction(useContextHelpDLString.Value + (!_poisoned? string.Empty : " POISONED"), InteractionType.USE_ITEM, targetActor.GetComponent<Interactables.Base.InteractableObject>(), Use, 0);            
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        private void Poison(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            _poisoned = true;
            Debug.Log("booze poisoned");
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            // The target is searched again at use time, so if the actor has died or left the 2
            // unit range since the prompt was built, the item is dropped instead.
            _target = GetTarget();
            if (_target != null)
            {
                GiveBooze();
            }
            else 
            {
                CharacterInventory cha = activator.GetComponent<CharacterInventory>();
                cha.DropCurrentItem();
            }
        }

        private Interactables.Base.InteractableObject GetPoisoningInteractable()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Searches within 2 units of the bottle but ranks candidates by distance to the owning
            // player's character, so the one nearest the player wins, not the one nearest the
            // item; null when nothing in range has a PoisonInteractable.
            return EpisodeController.instance
                .interactables.GetAllInteractablesInRange(transform.position, 2.0f)
                .Where(
                    ino => ino.gameObject.GetComponent<PoisonInteractable>() != null
                )
                .OrderBy(
                    ino => Vector3.Distance(pc.transform.position, ino.transform.position)
                )
                .FirstOrDefault();
        }

        
        private void GiveBooze()
        {
            Messenger.episode.Publish(new UseItemMessage(this));
            // Drinks escalate: an actor tagged DRUNK loses that tag and gains SICK; otherwise it
            // becomes DRUNK and shows the drunk sign. A SICK actor without DRUNK takes the else
            // branch and gains DRUNK again.
            if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(_target.gameObject, "DRUNK"))
            {
                PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.RemoveTag(_target.gameObject, "DRUNK");
                PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.AddTag(_target.gameObject, "SICK");
            }
            else
            {
                PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.AddTag(_target.gameObject, "DRUNK");
                _target.hud.ShowDrunkSign(false);
            }
        }

        private Actor GetTarget()
        {
            var pc = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            // Same range and ranking as GetPoisoningInteractable, limited to actors whose health
            // does not report them dead; null when none qualify.
            return EpisodeController.instance
                .interactables.GetAllInteractableActorsInRange(transform.position, 2.0f)
                .Where(a => !a.health.IsDead())
                .OrderBy(
                    ino => Vector3.Distance(pc.transform.position, ino.transform.position)
                )
                .FirstOrDefault();
        }
    }
}
