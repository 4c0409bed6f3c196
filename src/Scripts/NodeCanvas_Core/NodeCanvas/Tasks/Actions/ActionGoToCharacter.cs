/*
 * Moves an actor toward a character until it is within a stop distance, then stops and succeeds.
 * OnExecute resolves who moves and the target, then issues the first MoveTo. OnUpdate reissues
 * MoveTo every frame so the destination follows a moving target. It can also end the task once an
 * optional duration has elapsed.
 */
using ParadoxNotion.Design;
using UnityEngine;
using System;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Go To Character")]
	[Category("PartyHard2/Character")] 
	public class GoToCharacter : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public ActorMovement.ActorMovementSpeed speed;
        public float stopAtDistance = 3;

        public bool random;

        public bool TargetPlayer;

        public BBParameter<CharacterBase> actorToMove;
        public BBParameter<float> duration;
        public bool FailureOnDurationEnd = false;

        private Actor actor;
        private CharacterBase character;
        private float currentStopDistance;

        protected override void OnExecute()
        {
            // When actorToMove is set, that character moves instead of the agent.
            if (actorToMove.value != null) actor = EpisodeControllerCharacters.GetActor(actorToMove.value.gameObject);
            else actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (TargetPlayer)
            {
                // TargetPlayer replaces whatever target was configured with the player character.
                target = EpisodeController.instance.characters.GetPlayerCharacter() as CharacterBase;
            }

            if (actor == null || target.value == null)
            {
                EndAction(false);
                return;
            }

            character = actor.GetComponent<CharacterBase>();
            currentStopDistance = stopAtDistance;
            if (random)
            {
                // random picks a stop distance between 2 and 2 + stopAtDistance; with
                // stopAtDistance 3, that is 2 to 5.
                currentStopDistance = 2 + UnityEngine.Random.Range(0, stopAtDistance);
            }
            actor.movement.MoveTo(target.value.transform, speed);
        }

        protected override void OnUpdate()
        {
            if (target.value == null)
            {
                Debug.Log("target became null");
                EndAction(false);
                return;
            }

            // The distance test comes before the duration test, so reaching the target ends the
            // task with success in that frame.
            if (Vector3.Distance(target.value.transform.position, actor.transform.position) > currentStopDistance)
            {
                actor.movement.MoveTo(target.value.transform, speed);
            }
            else
            {
                actor.movement.Stop();
                EndAction(true);
            }

            // A duration of zero or less disables the time limit; FailureOnDurationEnd decides
            // whether timing out counts as failure.
            if (duration.value > 0 && elapsedTime >= duration.value)
            {
                EndAction(!FailureOnDurationEnd);
                character.hud.StopShowDrunkSign();
            }
        }
    }
};
