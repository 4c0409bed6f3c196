/*
 * Moves the agent's actor toward a target character until it is within a stop distance, stopping
 * it there and moving it again when the target gets farther away. The actor uses the target
 * actor's current speed or the fixed speed field, depending on UseCurrnetSpeed. The task fails at
 * start without an actor or target, fails later if the target becomes null, and otherwise succeeds
 * once duration has passed unless infinite is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Follow Character")]
    [Category("PartyHard2/Character")]
    public class FollowCharacter : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public BBParameter<float> duration;
        public bool infinite = false;
        public float stopAtDistance = 3;
        public bool UseCurrnetSpeed = true;
        public bool randomizeStopDistance;

        private Actor targetActor;
        private float currentStopDistance;

        public ActorMovement.ActorMovementSpeed speed;
        private Actor actor;
        private CharacterBase character;

        private Quaternion facedirection;

        protected override void OnExecute()
        {
            
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null || target.value == null)
            {
                EndAction(false);
                Debug.Log("target null");
                return;
            }

            targetActor = EpisodeControllerCharacters.GetActor(target.value.gameObject);
        
            currentStopDistance = stopAtDistance;
            if (randomizeStopDistance)
            {
                // Chosen once per run, so the stop distance stays fixed while following; with
                // stopAtDistance 3 it could be 1.7 one run and 0.4 the next.
                currentStopDistance = Random.Range(0, stopAtDistance);
            }
            character = actor.GetComponent<CharacterBase>();
            
            if (UseCurrnetSpeed)
            {
                // Takes the pace the target is moving at right now, so a walking target is
                // followed at a walk.
                actor.movement.MoveTo(target.value.transform, targetActor.movement.speed);
            }
            else
            {
                actor.movement.MoveTo(target.value.transform, speed);

            }

        }

        protected override void OnUpdate()
        {
            if (target.value == null)
            {
                EndAction(false);
                return;
            }
            // MoveTo is issued again on every frame while out of range so the path tracks the
            // target as it moves. Inside the range the actor is stopped but the task keeps
            // running.
            if (Vector3.Distance(target.value.transform.position, actor.transform.position) > currentStopDistance)
            {
                if (UseCurrnetSpeed)
                {
                    actor.movement.MoveTo(target.value.transform, targetActor.movement.speed);
                }
                else
                {
                    actor.movement.MoveTo(target.value.transform, speed);
                }
            }
            else
            {
                actor.movement.Stop();
            }


            // With infinite set, the task only ends when the target becomes null or the task is
            // stopped from outside.
            if (!infinite)
            {
                // elapsedTime counts from the start of the task; with duration 5 the task succeeds
                // on the first frame at or after 5 seconds.
                if (elapsedTime >= duration.value)
                {
                    EndAction(true);
                }
            }
        }
      
        
    }
}
