/*
 * Holds a behaviour tree decorator's child back until an internal timer has reached fillUpTime.
 * OnGraphStarted sets the starting value of currentTime from initState and starts the Fill
 * coroutine. Fill adds Time.deltaTime every frame until currentTime reaches the threshold. When
 * the child finishes with Success or Failure, OnExecute resets the timer to zero and restarts
 * Fill, so the child waits through another full period before it can run again. A Running child
 * leaves the timer full, so the child keeps being ticked.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{

    [Name("Progress Filter")]
    [Category("PartyHard2")]
    [Description("Access child node when fully charged")]
    public class ProgressFilter : BTDecorator
    {
        private float currentTime;

        public BBParameter<float> fillUpTime = new BBParameter<float>() { value = 5f };

        public FilterInitState initState = FilterInitState.FILLED;

        public bool inactiveWhenLimited = true;

        public override void OnGraphStarted()
        {
            switch (initState)
            {
                case FilterInitState.EMPTY:
                    currentTime = 0f;
                    break;
                case FilterInitState.FILLED:
                    currentTime = fillUpTime.value;
                    break;
                case FilterInitState.RANDOM:
                    // With fillUpTime 5 and Random.value 0.4, the timer starts at 2, so the first
                    // run waits about 3 seconds.
                    currentTime = fillUpTime.value * Random.value;
                    break;
                default:
                    currentTime = fillUpTime.value;
                    break;
            }

            StartCoroutine(Fill());
        }

        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            if (decoratedConnection == null)
            {
                return Status.Resting;
            }

            if (currentTime < fillUpTime.value)
            {
                // While the timer is still filling, the child is not ticked. The node reports
                // Resting when inactiveWhenLimited is set, and Failure otherwise.
                return inactiveWhenLimited ? Status.Resting : Status.Failure;
            }

            status = decoratedConnection.Execute(agent, blackboard);

            if (status == Status.Success || status == Status.Failure)
            {
                currentTime = 0f;
                StartCoroutine(Fill());
            }
            
            return status;
        }

        private IEnumerator Fill()
        {
            // fillUpTime.value is read again each frame, so a blackboard change takes effect
            // during a fill.
            while(currentTime < fillUpTime.value)
            {
                yield return null;
                currentTime += Time.deltaTime;
            }
        }

        public enum FilterInitState
        {
            RANDOM,
            FILLED,
            EMPTY
        }
    }
}
