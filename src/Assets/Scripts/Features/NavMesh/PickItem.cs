/*
 * Walks the agent's actor to an item and triggers the item's pick-up interaction once the actor is
 * within one unit, succeeding on activation. The action fails if the actor or item is missing at
 * the start. It also fails, and stops movement, once the item is gone or already picked.
 */
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Character")]
    [Name("Pick Item")]
    public class PickItem : ActionTask
    {
        public BBParameter<Item> item;

        private Actor actor;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            // Ending here keeps OnUpdate from running with a null actor or item.
            if (actor == null || item.value == null)
            {
                EndAction(false);
            }

        }

        protected override void OnUpdate()
        {
            if (item.isNull || item.value.ItemPicked())
            {
                EndAction(false);
                actor.movement.Stop();
                return;
            }

            // While farther than one unit, MoveTo is issued again every frame so the actor follows
            // an item that moves.
            if (Vector3.Distance(agent.transform.position, item.value.transform.position) > 1f)
            {
                actor.movement.MoveTo(item.value.transform);
            }
            else
            {
                // Takes the first PICK_UP interaction the item offers to the agent's
                // CharacterBase. If there is none, the action keeps running and tries again next
                // frame.
                var pickInteraction = item.value.GetInteractions(agent.GetComponent<CharacterBase>()).FirstOrDefault(i => i.GetInteractionType() == InteractionType.PICK_UP);

                if (pickInteraction != null)
                {
                    pickInteraction.ActivateInteraction(agent.gameObject);
                    EndAction(true);
                }
            }
        }
    }
}
