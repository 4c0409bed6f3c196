/*
 * Issues a single MoveTo toward targetPosition for either targetCharacter's actor or the agent's
 * own actor, using the given speed, stop distance and X offset. The task ends at once, and the
 * move carries on after it ends. With IsPlayer set, it instead ends and turns game input back on.
 * It fails when the actor has no movement or no target node is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{

    [Name("Continue Movement")]
    [Category("PartyHard2/Location Nodes")]
    public class ContinueMovement : ActionTask
    {
        public BBParameter<CharacterBase> targetCharacter;
        public BBParameter<LocationNode> targetPosition;
        public ActorMovement.ActorMovementSpeed speed;
        private Actor actor;
        public float stopDistance;
        public float ofsetPositionX;
        public bool IsPlayer;

        protected override void OnExecute()
        {
            if (IsPlayer)
            {
                EndAction();
                EpisodeController.instance.characters.GetPlayerCharacter(0);
                AppController.instance.input.SetGameInputEnabled(true);
                return;
            }

            // An empty targetCharacter means the agent moves itself.
            if (targetCharacter.value == null)
            {
                actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            }
            else
            {
                actor = EpisodeControllerCharacters.GetActor(targetCharacter.value.gameObject);
            }

            if (actor.movement == null || targetPosition.value == null)
            {
                EndAction(false);
                return;
            }

            // The task ends before the move is issued. The Stop in OnStop therefore runs first,
            // and the MoveTo that follows is not cancelled.
            EndAction();
            actor.movement.MoveTo(targetPosition.value.transform, speed, stopDistance, ofsetPositionX);
        }

        protected override void OnStop()
        {
            if (actor != null && actor.movement != null)
            {
                actor.movement.Stop();
            }
        }

        protected override void OnUpdate()
        {
            if (actor.movement.IsArrived())
            {
                EndAction(false);
            }
        }
    }

}
