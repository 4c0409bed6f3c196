/*
 * Keeps the subway boss waiting until a train arrives on either side of the station, then
 * succeeds. It subscribes to both train-arrival events on execute and removes the handlers on
 * stop. OnUpdate ends the action as soon as waitForTrain turns false. The starting value comes
 * from the agent's WaitForTrain blackboard variable.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Subway.RTS;
using UnityEngine;
using NodeCanvas.StateMachines;
using Assets.Scripts.DecorationButItNeedToResetInRuntimeSoImParanoid;

namespace NodeCanvas.Tasks.Actions
{
    [Name("boss Wait For train")]
    [Category("PartyHard2")]
    public class SubwayBossWaitForTrain : ActionTask
    {
        private bool waitForTrain = true;

        protected override void OnStop()
        {
            base.OnStop();
            
            SubwayController.Instance.trainArrivalControllerNext.onTrainArrival -= TrainArrived;
            SubwayController.Instance.trainArrivalControllerPrev.onTrainArrival -= TrainArrived;
        }

        protected override void OnExecute()
        {
            SubwayController.Instance.trainArrivalControllerNext.onTrainArrival += TrainArrived;
            SubwayController.Instance.trainArrivalControllerPrev.onTrainArrival += TrainArrived;
            Blackboard blackboard = agent.GetComponent<Blackboard>();
            waitForTrain = blackboard.GetValue<bool>("WaitForTrain");
            Debug.Log("SubwayBossWaitForTrain::OnExecute "+waitForTrain);
            var time = SubwayController.Instance.trainArrivalControllerPrev.trainOnStationTime;
            Debug.Log("SubwayBossWaitForTrain::OnExecute " + time);
            
            // A short stop time on the previous-side train ends the wait at once: with
            // trainOnStationTime 1.5 the flag is cleared and the first update succeeds.
            if (time<=2.0f)
            {
                waitForTrain = false;
            }
        }


        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            Debug.Log("SubwayBossWaitForTrain::OnUpdate "+waitForTrain);
            if (!waitForTrain)
            {
                EndAction(true);
            }
        }

        private void TrainArrived(SubwayTrainArrivalController subwayTrainArrivalController)
        {
            Debug.Log("SubwayBossWaitForTrain::TrainArrived");
            // Either train's arrival clears the flag; success is reported on the next update.
            waitForTrain = false;
        }
    }
}
