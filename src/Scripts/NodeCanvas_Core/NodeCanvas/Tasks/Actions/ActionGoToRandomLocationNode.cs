/*
 * Sends the agent's actor to a randomly chosen free location node. The task ends when the actor
 * arrives or when a random timer runs out, whichever comes first. OnStop cancels the timer and
 * halts movement on any exit.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;
using System;
using NodeCanvas.Framework;
using System.Linq;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Go To Random Location Node")]
	[Category("PartyHard2/Location Nodes")] 
	public class GoToRandomLocationNode : ActionTask
    { 
        public ActorMovement.ActorMovementSpeed speed;

        private Actor actor;

        [SliderField(0, 60)]
        public BBParameter<float> minTime = 5;
        [SliderField(0, 120)]
        public BBParameter<float> maxTime = 10;

        Coroutine timerCor;

		protected override void OnExecute()
		{
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            var freeNodes = Location.current.nodes.GetAllFreeNodes().ToList();

            // An empty set of free nodes or a missing movement component fails the task before any
            // timer starts.
            if (actor.movement == null || !freeNodes.Any())
            {
                EndAction(false);
                return;
            }

            actor.movement.MoveTo(freeNodes[UnityEngine.Random.Range(0, freeNodes.Count - 1)].transform, speed);

            // The timer length is drawn between minTime and maxTime, 5 to 10 seconds by default.
            timerCor = StartCoroutine(StopTimer(UnityEngine.Random.Range(minTime.value, maxTime.value)));

		}

        System.Collections.IEnumerator StopTimer(float delay)
        {
            yield return new WaitForSeconds(delay);

            // EndAction with no argument counts as success, so running out of time does not fail
            // the task.
            EndAction();
        }

        protected override void OnStop()
        {
            if (timerCor != null)
            {
                // Stopping the coroutine prevents a late EndAction after the task has already
                // ended another way.
                StopCoroutine(timerCor);
            }
            if (actor.movement != null)
            {
                actor.movement.Stop();
            }
        }

        protected override void OnUpdate()
        {
            if (actor.movement.IsArrived())
            {
                EndAction(true);
            }
        }
    }
}
