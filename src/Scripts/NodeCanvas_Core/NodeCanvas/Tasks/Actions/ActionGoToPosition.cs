/*
 * Walks the agent's actor to a location node taken from the blackboard and succeeds once movement
 * reports arrival.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Go To Location Node")]
	[Category("PartyHard2/Location Nodes")] 
	public class GoToPosition : ActionTask
    {
        public BBParameter<LocationNode> targetPosition;
        public ActorMovement.ActorMovementSpeed speed;

        private Actor actor;

        public float stopDistance;

        public float ofsetPositionX;


		protected override void OnExecute()
		{
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject); 

            // A missing movement component or node fails the task before any move starts; actor
            // itself is not checked.
            if (actor.movement == null || targetPosition.value == null)
            {
                EndAction(false);
                return;
            }

            // stopDistance and ofsetPositionX are passed to MoveTo unchanged.
            actor.movement.MoveTo(targetPosition.value.transform, speed, stopDistance, ofsetPositionX);
		}

        /// <summary>
        /// Stopping movement here keeps the actor from walking on after the task is interrupted.
        /// </summary>
        protected override void OnStop()
        {
            if (actor.movement != null)
            {
                actor.movement.Stop();
            }
        }

        protected override void OnUpdate()
        {
            // Completion depends only on IsArrived, with no timeout, so an unreachable node keeps
            // the task running.
            if (actor.movement.IsArrived())
            {
                EndAction(true);
            }

        }
    }
}
