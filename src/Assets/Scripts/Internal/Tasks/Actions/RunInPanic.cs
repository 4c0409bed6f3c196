/*
 * Makes an Actor run in panic between location nodes for a random time span. Execution starts a
 * timer coroutine and a repeating coroutine. The timer ends the action after the chosen duration.
 * The repeating one sends the agent running to a node near its position and picks again after a
 * random pause under one second. Arrival restarts the picking loop at once, and stopping the
 * action halts both coroutines.
 */
using Assets.Scripts.Locations;
using Assets.Scripts;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections;
using Assets.Scripts.CharacterControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Run In Panic")]
    [Category("PartyHard2/Location Nodes")]
    public class RunInPanic : ActionTask<Actor>
    {
        /// <summary>
        /// Bounds in seconds for the panic duration, drawn once per execution; with 2 and 5 the
        /// action lasts somewhere between 2 and 5 seconds.
        /// </summary>
        public float minTime = 2;
        public float maxTime = 5;

        private Coroutine changeDirectionCor;
        private Coroutine timerCor;

        private float actionTime;

        protected override void OnExecute()
        {
            actionTime = Random.Range(minTime, maxTime);
            changeDirectionCor = StartCoroutine(SelectNextLocationNode());
            timerCor = StartCoroutine(Timer());
        }

        protected override void OnUpdate()
        {
            if (agent.movement.IsArrived())
            {
                StopCoroutine(changeDirectionCor);
                changeDirectionCor = StartCoroutine(SelectNextLocationNode());
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            if(changeDirectionCor!=null)
            {
                StopCoroutine(changeDirectionCor);
            }
            if(timerCor != null)
            {
                StopCoroutine(timerCor);
            }
        }

        private IEnumerator Timer()
        {
            yield return new WaitForSeconds(actionTime);
            EndAction();
        }

        private IEnumerator SelectNextLocationNode()
        {
            var node = Location.current.nodes.GetNearestNode(agent.transform.position, 5);

            if (node != null)
            {
                agent.movement.MoveTo(node.transform, ActorMovement.ActorMovementSpeed.RUN);
            }

            yield return new WaitForSeconds(Random.value);
            // Reassigning the field keeps it pointing at the newest loop, so OnUpdate and OnStop
            // stop the live coroutine.
            changeDirectionCor = StartCoroutine(SelectNextLocationNode());
        }
    }
}
