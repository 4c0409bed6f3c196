/*
 * Every frame, writes the player beacon's current, previous, next and other-line station IDs into
 * four UI Text fields, with an arrow prefix on the last three. Instance finds the
 * "StationInfoBoard" object and calls Init on first access. PrintStationInfo takes playerBeacon
 * from SubwayController.Instance the first time it runs and reuses it after that.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TEST {
    public class SubwayStationInfoBoard : MonoBehaviour {
        public Text currentStation;
        public Text stationLeft;
        public Text stationRight;
        public Text stationToChange;
        static SubwayStationInfoBoard instance;
        PlayerBeacon playerBeacon;

        public static SubwayStationInfoBoard Instance {
            get {
                if (instance == null) {
                    instance = GameObject.Find("StationInfoBoard").GetComponent<SubwayStationInfoBoard>();
                    instance.Init();
                }
                return instance;
            }
        }

        private void Update() {
            PrintStationInfo();
        }

        void Init() {

        }
        
        void PrintStationInfo() {
            if (playerBeacon == null) {
                // Cached after the first lookup. A later change to the controller's playerBeacon
                // is not picked up here.
                playerBeacon = SubwayController.Instance.playerBeacon;
            }

            currentStation.text = string.Empty;
            currentStation.text = GetStationName(playerBeacon.currentPosition);
            stationLeft.text = string.Empty;
            stationLeft.text = "<-" + GetStationName(playerBeacon.prevLineStation);
            stationRight.text = string.Empty;
            stationRight.text = "->" + GetStationName(playerBeacon.nextLineStation);
            stationToChange.text = string.Empty;
            stationToChange.text = "<>" + GetStationName(playerBeacon.otherLineStation);

        }

        /// <summary>
        /// A null node gives an empty name, so a missing neighbour shows only its arrow, for
        /// example "&lt;-".
        /// </summary>
        string GetStationName(SubwayRTSNode node) {
            if (node != null) {
                return node.stationID;
            }

            return string.Empty;
        }
    }
}
