/*
 * Data component for one node of the subway graph: its line, whether it is a grid point or a
 * station, its stationID, and weighted links to other node GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubwayRTSNode : MonoBehaviour {
    public static GameObject labelPrefab;

    public enum SubwayLineE {
        /// <summary>
        /// SubwaySeeker groups nodes by the int value of this enum, so this order fixes each line's
        /// index in subwayLineList, from LineB = 0 to LineC = 3.
        /// </summary>
        LineB, LineG, LineS, LineC
    }

    public enum NodeTypeE {
        Grid, Station,
    }

    public SubwayLineE currentLine;
    public NodeTypeE type;
    public string stationID;
    public SubwayNodeConnection[] connections;

    public Text label;

    [System.Serializable]
    public class SubwayNodeConnection {
        public GameObject node;
        public float weight;
    }
}
