/*
 * Chooses which arriving train the subway boss should board and where to enter it. It looks up the
 * line holding the enemy beacon's current station and takes the stations on either side of it.
 * Comparing them to the beacon's next station picks either the next or the previous train
 * controller. FindIO stores the boss entrance of the chosen train in the agent's usableIO
 * variable. The task then sets WaitForTrain to true, which SubwayBossWaitForTrain reads.
 */
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using Subway.RTS;
using TEST;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Subway Boss select train")]
    [Category("PartyHard2")]
    public class SubwayBossSelectTrainExit : ActionTask
    {
        private Actor actor;

        protected override void OnExecute()
        {
            actor = agent.gameObject.GetComponent<Actor>();
            var line = SubwaySeeker.Instance.GetSubwayLine(SubwayController.Instance.enemyBeacon
                .GetCurrentStation());
            var lastStationIdx = line.IndexOf(SubwayController.Instance.enemyBeacon.GetCurrentStation());
            // Clamping keeps both neighbours on the line. On a 5-station line at index 4, the next
            // station is index 4 itself; at index 0, the previous station is index 0.
            var nextStation = line[Mathf.Clamp(lastStationIdx + 1, 0, line.Count - 1)];
            var lastStation = line[Mathf.Clamp(lastStationIdx - 1, 0, line.Count - 1)];
            Debug.Log("SubwayBossSelectTrainExit next station = " + SubwayController.Instance.enemyBeacon.GetNextStation()+
                      " prev="+lastStation+" next="+nextStation);
            var waitTime = 0.0f;
            if (nextStation == SubwayController.Instance.enemyBeacon.GetNextStation())
            {
                //go next
                Debug.Log("boss shoud go next train");
                FindIO(SubwayController.Instance.trainArrivalControllerNext);
                waitTime = SubwayController.Instance.trainArrivalControllerNext.trainOnStationTime;
            }
            else if (lastStation == SubwayController.Instance.enemyBeacon.GetNextStation())
            {
                Debug.Log("boss shoud go prev train");
                FindIO(SubwayController.Instance.trainArrivalControllerPrev);
                waitTime = SubwayController.Instance.trainArrivalControllerPrev.trainOnStationTime;
            }
            else
            {
                // When neither neighbour matches, no entrance is stored, but WaitForTrain is still
                // set and the action succeeds.
                Debug.LogError("something wrong with boss and lines");
            }
            
            Blackboard blackboard = agent.GetComponent<Blackboard>();
            blackboard.SetValue("WaitForTrain", true);
            EndAction(true);
        }

        private void FindIO(SubwayTrainArrivalController train)
        {
            // Only entrances tagged BOSS among the train's interactable children qualify. First
            // needs at least one of them, otherwise it throws.
            var entersForBossEmpty =
                train.trainIo.GetComponentsInChildren<SubwayTrainEntranceInteractable>()
                    .Where(a => a.gameObject.HasTag("BOSS"));

            var enterForBoss = entersForBossEmpty.First().GetComponent<Interactables.Base.InteractableObject>();
            if (enterForBoss == null)
            {
                Debug.LogError("FIND IO SubwayBossSelectTrainExit enter to train for boss not found");
            }

            agent.gameObject.GetComponent<Blackboard>().SetValue("usableIO",enterForBoss);;
        }
    }
}
