/*
 * Shows a route hint by moving pooled station marker objects under four slots (current, previous,
 * next and other-line station) and tinting each slot with its line's colour. UpdateDirections runs
 * Init on its first call, which fills the colour table and indexes the pool's children by name.
 * Each later call first returns the previously placed markers to the pool, then places new ones. A
 * slot receives the marker named by its node's stationID, and a null node hides the slot instead.
 * Markers are single shared objects that move between the slots and the pool rather than being
 * created or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubwayDirectionsController : MonoBehaviour {
    public GameObject pool;
    public GameObject directionPrev, directionNext, currentStation, otherLineStation;
    
    GameObject prevStationGO, nextStationGO, curStationGO, otherLineStationGO;
    /// <summary>
    /// Holds an entry for each of the four SubwayLineE values after Init, so the colour lookup in
    /// UpdateDirectionInternal always finds a colour.
    /// </summary>
    Dictionary<SubwayRTSNode.SubwayLineE, Color32> lineColors = new Dictionary<SubwayRTSNode.SubwayLineE, Color32>();

    Dictionary<string, GameObject> stationNames = new Dictionary<string, GameObject>();
    /// <summary>
    /// Makes the first ResetDirection call a no-op, since no marker has been placed before the
    /// first UpdateDirections.
    /// </summary>
    bool firstTime = true;
    bool isInit;

    void Init () {
        lineColors.Add(SubwayRTSNode.SubwayLineE.LineB, new Color32(28, 79, 191, 255));
        lineColors.Add(SubwayRTSNode.SubwayLineE.LineC, new Color32(128, 10, 36, 255));
        lineColors.Add(SubwayRTSNode.SubwayLineE.LineG, new Color32(5, 184, 63, 255));
        lineColors.Add(SubwayRTSNode.SubwayLineE.LineS, new Color32(2, 197, 209, 255));

        UpdatePool();
        isInit = true;
    }

    public void UpdateDirections(SubwaySeeker.SubwayNavigationDirections directions) {
        if (!isInit) {
            Init();
        }

        ResetDirection();

        UpdateDirectionInternal(out curStationGO, currentStation, directions.currentLinePostion);
        UpdateDirectionInternal(out prevStationGO, directionPrev, directions.prevLinePosition);
        UpdateDirectionInternal(out nextStationGO, directionNext, directions.nextLinePosition);
        UpdateDirectionInternal(out otherLineStationGO, otherLineStation, directions.otherLinePosition);
    }

    void UpdateDirectionInternal(out GameObject pos, GameObject parent, SubwayRTSNode node) {
        pos = null;

        // The slot is activated first and switched off again for a null node, so it ends up
        // visible only when there is a station to show.
        parent.SetActive(true);
        if (node == null) {
            parent.SetActive(false);
            return;
        }

        pos = GetStationFromPool(node.stationID);
        pos.transform.SetParent(parent.transform);
        pos.transform.localPosition = Vector3.zero;

        // Every child of the slot gets the node's line colour, including the marker just parented
        // and any other objects already under it.
        foreach (Transform child in parent.transform) {
            child.GetComponent<Renderer>().material.color = lineColors[node.currentLine];       
        }
    }

    public void ResetDirection() {
        if (firstTime) {
            firstTime = false;
            return;
        }

        ResetDirectionInternal(curStationGO);
        ResetDirectionInternal(prevStationGO);
        ResetDirectionInternal(nextStationGO);
        ResetDirectionInternal(otherLineStationGO);
    }

    void ResetDirectionInternal(GameObject pos) {
        if (pos == null) {
            return;
        }

        // Putting the marker back under the pool keeps it reachable, since stationNames still
        // references it by name for the next placement.
        pos.transform.SetParent(pool.transform);
        pos.transform.localPosition = Vector3.zero;
    }

    void UpdatePool() {
        foreach (Transform child in pool.transform) {
            // Names of pool children must be unique, because Dictionary.Add throws on a duplicate
            // key. This runs once, from Init.
            stationNames.Add(child.gameObject.name, child.gameObject);
            Debug.Log(child.gameObject.name);
        }
    }

    GameObject GetStationFromPool(string name) {
        if (!stationNames.ContainsKey(name)) {
            Debug.LogError("GetStationFromPool " + name + " not found");
            return null;
        }

        return stationNames[name];
    }
}
