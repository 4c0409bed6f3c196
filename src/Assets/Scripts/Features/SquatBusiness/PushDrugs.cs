/*
 * Moves the agent's actor at fast-walk speed toward a target actor. Once within 2.5 units it shows
 * a drugs sign over the target and a dollar sign over the agent, then succeeds. It fails if the
 * target or actor is missing at the start, or if the target is lost on a later frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Character")]
    [Name("Give Drugs To Character")]
    public class PushDrugs : ActionTask
    {
        public BBParameter<CharacterEffect> drugEffect;
        public BBParameter<Actor> target;
        private Actor actor;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if(target.value == null || actor == null)
            {
                EndAction(false);
            }
            else
            {
                // The trailing zeros are passed to MoveTo as they stand.
                actor.movement.MoveTo(target.value.transform, ActorMovement.ActorMovementSpeed.FAST_WALK, 0f, 0f);
            }
        }

        protected override void OnUpdate()
        {
            if(target.value == null)
            {
                EndAction(false);
                return;
            }

            // The distance is measured between the two actors' transforms, not from the agent.
            if(Vector3.Distance(actor.transform.position, target.value.transform.position) < 2.5f)
            {
                target.value.hud.ShowDrugsSign();
                actor.hud.ShowDollarSign();
                EndAction(true);
            }
            else
            {
                // While out of range, the actor is pointed again at the target's current position
                // every frame.
                actor.movement.MoveTo(target.value.transform.position);
            }
        }
    }
}
