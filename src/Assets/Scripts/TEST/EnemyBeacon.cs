/*
 * Moves a map marker along a list of stations in step with the subway trains. Init puts it on the
 * first station. TriggerDeparture starts a straight move toward the next station at a speed that
 * covers the distance in one ride, and Update applies that speed each frame. TriggerArrival snaps
 * the marker onto the station, then either crosses a line change at once and tells
 * SubwayController, or reports that the last station has been reached. Departure and arrival must
 * alternate, since each one ignores calls made in the wrong state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    // The subway boss's beacon on the station map: rides its path one station per train, changing lines on foot.
    public class EnemyBeacon : MonoBehaviour
    {
        public List<SubwayRTSNode> path = new List<SubwayRTSNode>();
        public int pathIndex;

        private bool isMoving;
        private Vector3 speedVector;

        public void Init(List<SubwayRTSNode> targetPath)
        {
            // A null path becomes an empty list, so the index checks below never meet null.
            path = targetPath ?? new List<SubwayRTSNode>();
            pathIndex = 0;
            isMoving = false;
            speedVector = Vector3.zero;
            var station = GetCurrentStation();
            if (station != null)
            {
                transform.position = station.transform.position;
            }
        }

        private void Update()
        {
            if (isMoving)
            {
                transform.position += speedVector * Time.deltaTime;
            }
        }

        public SubwayRTSNode GetCurrentStation()
        {
            return pathIndex < path.Count ? path[pathIndex] : null;
        }

        public SubwayRTSNode GetNextStation()
        {
            return pathIndex + 1 < path.Count ? path[pathIndex + 1] : null;
        }

        public SubwayRTSNode GetPrevStation()
        {
            // At index 0 this returns the current station rather than null.
            return pathIndex > 0 && pathIndex <= path.Count ? path[pathIndex - 1] : GetCurrentStation();
        }

        public bool IsMoving()
        {
            return isMoving;
        }

        public bool IsTargetReached()
        {
            // An empty path or a single station counts as reached, so departure never starts.
            return pathIndex >= path.Count - 1;
        }

        public void TriggerDeparture()
        {
            if (isMoving || IsTargetReached())
            {
                return;
            }
            isMoving = true;
            // The ride time is the arrival period minus the time a train waits at a station. For
            // example, a period of 10 and delays of 2 and 1 give 7 s. It is floored at 0.01, so a
            // zero or negative result cannot divide by zero or reverse the direction.
            var rideTime = SubwayController.trainArrivalPeriod - (SubwayController.trainOnStationDelay + SubwayController.trainOnstationAdditionalDelay);
            // The speed is fixed at departure. TriggerArrival snaps the marker to the station
            // however far it has actually moved.
            speedVector = (GetNextStation().transform.position - transform.position) / Mathf.Max(rideTime, 0.01f);
        }

        public void TriggerArrival()
        {
            if (!isMoving)
            {
                return;
            }
            isMoving = false;
            speedVector = Vector3.zero;
            pathIndex++;
            transform.position = GetCurrentStation().transform.position;

            var next = GetNextStation();
            // A next station on another line is reached on foot at once: the marker jumps to it
            // and the index advances a second time.
            if (next != null && next.currentLine != GetCurrentStation().currentLine)
            {
                pathIndex++;
                transform.position = next.transform.position;
                SubwayController.Instance.OnBossArrivalToOtherLine();
            }
            else if (IsTargetReached())
            {
                SubwayController.Instance.OnBossReachedRoadMapTarget();
            }
        }
    }
}
