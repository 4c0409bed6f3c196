/*
 * A NodeCanvas action that sends the agent's actor to the target interactable and, on arrival,
 * activates the first interaction that object currently offers that actor. OnExecute starts the
 * walk, OnUpdate polls for arrival each tick, and OnStop halts the movement whenever the task
 * stops.
 */
using System.Linq;
using Interactables.Base;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    // The actor walks to the interactable object (e.g. the "usableIO" that SubwayBossSelectTrainExit or InteractableObjectWithTag
    // put on the blackboard) and activates the first interaction it offers him.
    [Name("Use interactable object")]
    [Category("PartyHard2")]
    public class UseInteractableObject : ActionTask
    {
        public BBParameter<InteractableObject> target;
        public ActorMovement.ActorMovementSpeed speed;
        public float stopDistance = 0.3f;

        private Actor actor;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            // Fails at once, without moving, when the agent has no actor or the blackboard target
            // is empty.
            if (actor == null || target.value == null)
            {
                EndAction(false);
                return;
            }
            actor.movement.MoveTo(target.value.transform, speed, stopDistance);
        }

        protected override void OnUpdate()
        {
            if (!actor.movement.IsArrived())
            {
                return;
            }
            var interaction = target.value.GetActiveInteractions(actor).FirstOrDefault();
            if (interaction != null)
            {
                interaction.ActivateInteraction(actor.gameObject);
            }
            // Succeeds only when an interaction was activated; an object that offers none fails
            // the task.
            EndAction(interaction != null);
        }

        protected override void OnStop()
        {
            if (actor != null)
            {
                actor.movement.Stop();
            }
        }
    }
}
