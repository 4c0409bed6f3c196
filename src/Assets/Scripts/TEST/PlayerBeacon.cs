/*
 * Tracks the player's place on the subway graph and moves a marker object between station nodes.
 * Init puts the marker on a fixed station, and Stations derives the previous, next and cross-line
 * neighbours from currentPosition and currentSubwayLine. A ride takes two calls. MoveToNextStation
 * or MoveToPrevStation clears currentPosition, stores the destination in currentTmpPosition and
 * sets a velocity that Update applies; TriggerArrival later commits the destination. Line
 * transfers follow the same pattern through the TransferToOtherLine coroutine pair, which also
 * switches currentSubwayLine. SubwayController reads the resulting fields to update the map, the
 * crossing and the directions.
 */
using Pathfinding.Examples;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using Ui.Ingame;
using UI;
using UnityEngine;
using Interactables.Items;

public class PlayerBeacon : MonoBehaviour {
    public enum PlayerSubwayRelativePositionE {
        Station,
        Train,
        Moving
    }

    /// <summary>
    /// Station the player stands at. It is null while riding or transferring, when
    /// currentTmpPosition holds the destination instead. While it is set, Update pins the marker to
    /// it every frame.
    /// </summary>
    public SubwayRTSNode currentPosition;
    /// <summary>
    /// Destination of the current ride or transfer. It is set only between the start of a move and
    /// its commit in TriggerArrival or TransferToOtherLineCor.
    /// </summary>
    public SubwayRTSNode currentTmpPosition;
    public SubwayRTSNode nextLineStation;
    public SubwayRTSNode prevLineStation;
    /// <summary>
    /// First connected node on a different line, taken from currentPosition here and from
    /// currentTmpPosition in the next field. UpdateCrossingState shows the crossing when either one
    /// is set.
    /// </summary>
    public SubwayRTSNode otherLineStation;
    public SubwayRTSNode otherTmpLineStation;

    public SubwayRTSNode targetStation;
    public EnemyBeacon enemyBeacon;

    public PlayerSubwayRelativePositionE playerSubwayRelativePos;


    /// <summary>
    /// Ordered stations of the player's line. Next and previous are index neighbours in this list,
    /// so the list has to be replaced whenever the player changes line.
    /// </summary>
    public List<SubwayRTSNode> currentSubwayLine;

    public bool movementDirectionNextStation;
    public bool movementDirectionprevStation;

    private PlayerCharacterBase player;


    private bool isPlayerInTrain;
    private bool isPlayerMoving;
    /// <summary>
    /// World-space velocity of the ride in units per second, applied by Update.
    /// </summary>
    private Vector3 nextStationSpeedVector;
    private Vector3 nextStationSpeedVectorLocalPos;
    public bool isCrossing;


    void Awake () {
    }

    public void Init () {
        var randomLine = SubwaySeeker.Instance.subwayLineList[UnityEngine.Random.Range (0, SubwaySeeker.Instance.subwayLineList.Length)];
        
        AquirePlayer ();

        currentPosition = SubwaySeeker.Instance.subwayLineList[2][4];
        enemyBeacon = GameObject.Find ("EnemyBeacon").GetComponent<EnemyBeacon> ();
        currentSubwayLine = SubwaySeeker.Instance.GetSubwayLine (currentPosition);
        // Neighbours are computed only after currentSubwayLine is set, because they index into it.
        Stations ();

        transform.position = currentPosition.gameObject.transform.position;
        player = EpisodeController.instance.characters.GetPlayerCharacter ();

    }


    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

        // The player character may not exist yet when Init runs, so the lookup is retried every
        // frame until it succeeds.
        if (player == null)
            player = EpisodeController.instance.characters.GetPlayerCharacter ();


        if (currentPosition != null) {
            transform.position = currentPosition.gameObject.transform.position;
        }
        // During a ride currentPosition is null, so the pin above is skipped and the marker drifts
        // by the stored velocity instead.
        if (isPlayerMoving && isPlayerInTrain) {
            transform.position = transform.position + (nextStationSpeedVector * Time.deltaTime);

            // Within 0.2 units of the destination the marker snaps onto it and stops.
            // isPlayerMoving stays true until TriggerArrival commits the arrival.
            if (currentTmpPosition!=null && Vector3.Distance (transform.position, currentTmpPosition.transform.position) < 0.2f) {
                transform.position = currentTmpPosition.transform.position;
                nextStationSpeedVectorLocalPos = Vector3.zero;
                nextStationSpeedVector = Vector3.zero;
            }
        }

    }

    /// <summary>
    /// Refreshes all derived neighbours. otherLineStation comes only from currentPosition, so it is
    /// null during a ride, while otherTmpLineStation is taken from the destination.
    /// </summary>
    private void Stations () {
        prevLineStation = UpdatePrevStation (currentPosition);
        nextLineStation = UpdateNextStation (currentPosition);
        otherLineStation = UpdateOtherLineStation (currentPosition);
        UpdateOtherTMPLineStation ();
    }

    /// <summary>
    /// The index is clamped to the line's bounds, so at the last station the next station is that
    /// same station. When curPos is not in currentSubwayLine, including null, IndexOf gives -1 and
    /// the result is entry 0.
    /// </summary>
    private SubwayRTSNode UpdateNextStation (SubwayRTSNode curPos) {
        var currentIndex = currentSubwayLine.IndexOf (curPos);
        var nextIndex = Mathf.Clamp (currentIndex + 1, 0, currentSubwayLine.Count - 1);
        return currentSubwayLine[nextIndex];
    }

    /// <summary>
    /// Mirror of UpdateNextStation. At index 0 it returns the first station itself. For a node
    /// outside the line, IndexOf gives -1 and Clamp(-2, ...) gives 0, so the result is again the
    /// first entry.
    /// </summary>
    private SubwayRTSNode UpdatePrevStation (SubwayRTSNode curPos) {
        var currentIndex = currentSubwayLine.IndexOf (curPos);
        var nextIndex = Mathf.Clamp (currentIndex - 1, 0, currentSubwayLine.Count - 1);
        return currentSubwayLine[nextIndex];
    }

    /// <summary>
    /// Returns the first connection whose node belongs to another line. Returns null if curPos is
    /// null or every connection stays on its line.
    /// </summary>
    private SubwayRTSNode UpdateOtherLineStation (SubwayRTSNode curPos) {
        if (curPos == null)
            return null;

        foreach (var item in curPos.connections) {

            var node = item.node.GetComponent<SubwayRTSNode> ();
            Debug.Log ($"node{node.gameObject.name} {node.currentLine}");
            if (node.currentLine != curPos.currentLine) {
                return node;
            }
        }

        Debug.Log ("otherLineStation" + otherLineStation);
        return null;
    }

    /// <summary>
    /// Same search as UpdateOtherLineStation, but run on currentTmpPosition and written straight
    /// into otherTmpLineStation. The field is reset to null first, so a stale value never survives.
    /// </summary>
    private void UpdateOtherTMPLineStation () {
        otherTmpLineStation = null;
        if (currentTmpPosition == null)
            return;


        foreach (var item in currentTmpPosition.connections) {
            var node = item.node.GetComponent<SubwayRTSNode> ();
            if (node.currentLine != currentTmpPosition.currentLine) {
                otherTmpLineStation = node;
                break;
            }
        }
    }

    /// <summary>
    /// Starts a ride to the next station, and does nothing unless the player is marked as inside a
    /// train. currentPosition is cleared before Stations runs, so Update stops pinning the marker
    /// and the cross-line lookup follows the destination.
    /// </summary>
    public void MoveToNextStation () {
        Debug.Log ("MoveToNextStation " + IsPlayerInTrain);
        if (!IsPlayerInTrain)
            return;
        SetPlayerVisibilityStatus (false);
        IsPlayerMoving = true;
        currentTmpPosition = nextLineStation;
        currentPosition = null;
        Stations ();
        SubwayController.Instance.ResetTrainPermisions ();
        Debug.Log ("MoveToNextStation currentTmpPosition" + currentTmpPosition + " nextpos=" + currentTmpPosition.gameObject.transform.position + " playerpos=" + transform.position);
        // The ride lasts the part of the arrival period not spent standing at a station. With the
        // defaults that is 24 - (12 + 3.2) = 8.8 s, so a 44-unit gap gives a speed of 5 units per
        // second.
        nextStationSpeedVector = (currentTmpPosition.gameObject.transform.position - transform.position) / (SubwayController.trainArrivalPeriod - (SubwayController.trainOnStationDelay + SubwayController.trainOnstationAdditionalDelay));
        // Same division in local coordinates, using the destination's parent localPosition plus
        // its own localPosition. The result is exposed through GetNextStationSpeedVectorLocalPos.
        nextStationSpeedVectorLocalPos = (currentTmpPosition.transform.parent.localPosition + currentTmpPosition.gameObject.transform.localPosition - transform.localPosition) / (SubwayController.trainArrivalPeriod - (SubwayController.trainOnStationDelay + SubwayController.trainOnstationAdditionalDelay));
        Debug.Log ("MoveToNextStation player = " + nextStationSpeedVector);
    }

    /// <summary>
    /// Same as MoveToNextStation with prevLineStation as the destination. At the first station of a
    /// line the destination equals the current station, which gives a zero velocity.
    /// </summary>
    public void MoveToPrevStation () {
        Debug.Log ("MoveToPrevStation " + IsPlayerInTrain);
        if (!IsPlayerInTrain)
            return;
        SetPlayerVisibilityStatus (false);
        IsPlayerMoving = true;
        currentTmpPosition = prevLineStation;
        currentPosition = null;
        Stations ();
        SubwayController.Instance.ResetTrainPermisions ();
        Debug.Log ("MoveToPrevStation currentTmpPosition" + currentTmpPosition + " nextpos=" + currentTmpPosition.gameObject.transform.position + " playerpos=" + transform.position);
        nextStationSpeedVector = (currentTmpPosition.gameObject.transform.position - transform.position) / (SubwayController.trainArrivalPeriod - (SubwayController.trainOnStationDelay + SubwayController.trainOnstationAdditionalDelay));
        nextStationSpeedVectorLocalPos = (currentTmpPosition.transform.parent.localPosition + currentTmpPosition.gameObject.transform.localPosition - transform.localPosition) / (SubwayController.trainArrivalPeriod - (SubwayController.trainOnStationDelay + SubwayController.trainOnstationAdditionalDelay));
        Debug.Log ("MoveToPrevStation player = " + nextStationSpeedVector);
    }

    public bool IsPlayerInTrain {
        set { isPlayerInTrain = value; }
        get { return isPlayerInTrain; }
    }

    public bool IsPlayerMoving {
        set { isPlayerMoving = value; }
        get { return isPlayerMoving; }
    }

    /// <summary>
    /// Commits a ride. It acts only while a train ride is in progress, then makes the destination
    /// the current station and recomputes the neighbours from it.
    /// </summary>
    public void TriggerArrival () {
        Debug.Log ($"TriggerArrival {IsPlayerInTrain} {isPlayerMoving}");
        if (!IsPlayerInTrain || !isPlayerMoving)
            return;
        AquirePlayer ();
        Debug.Log ("TriggerArrival currentTmpPosition" + currentTmpPosition.gameObject);
        currentPosition = currentTmpPosition;
        currentTmpPosition = null;
        Stations ();
        IsPlayerMoving = false;
        SetPlayerVisibilityStatus (true);
    }

    private void AquirePlayer () {
        if (player == null)
            player = GameObject.FindGameObjectWithTag ("PlayerCharacter").GetComponent<PlayerCharacterBase> ();
    }

    /// <summary>
    /// Calling it without an argument detaches the player from any parent.
    /// </summary>
    public void SetPlayerParent (Transform go = null) {
        player.transform.SetParent (go);
    }

    private void SetPlayerVisibilityStatus (bool show) {
    }

  

    /// <summary>
    /// First half of a line transfer. It blacks out the screen, waits 0.8 s, then refreshes the
    /// crossing state while currentPosition is still set, because UpdateCrossingState reads the
    /// current node's stationID. Only after that does it clear currentPosition and target
    /// otherLineStation.
    /// </summary>
    public IEnumerator TransferToOtherLine (GameObject go, BoxCollider col) {
        Debug.Log ("TransferToOtherLine");

        IngameUi.instance.Hide ();
        SubwayController.Instance.ShowTunelImage ();
        yield return new WaitForSeconds (0.8f);
        SubwayController.Instance.CheckAndUpdateCrossingState ();
        AquirePlayer ();
        IsPlayerMoving = true;
        currentTmpPosition = otherLineStation;
        currentPosition = null;
        Stations ();
        StartCoroutine (TransferToOtherLineCor (go, col));

    }

    /// <summary>
    /// Second half of the transfer. It places the player at go, waits 0.2 s, then re-enables col,
    /// returns the boss to the pool and commits the transfer.
    /// </summary>
    private IEnumerator TransferToOtherLineCor (GameObject go, BoxCollider col) {
        player.transform.position = go.transform.position;
        yield return new WaitForSeconds (0.2f);

        col.enabled = true;
        SubwayActorPool.Instance.ReturnBossActor ();
        currentPosition = currentTmpPosition;
        currentTmpPosition = null;
        // The destination belongs to a different line, so the line list is swapped before Stations
        // runs; otherwise next and previous would be searched in the old line.
        currentSubwayLine = SubwaySeeker.Instance.GetSubwayLine (currentPosition);
        Debug.Log ("Player arrived to other line station " + currentPosition.stationID);
        Stations ();
        IsPlayerMoving = false;
        IngameUi.instance.Show ();
        // HideTunelImage also pushes fresh directions, so it runs after Stations. The final call
        // may spawn the boss at the new station.
        SubwayController.Instance.HideTunelImage ();
        SetPlayerVisibilityStatus (true);
        SubwayController.Instance.OnPlayerTransitToOtherLine ();
    }



    public SubwayRTSNode GetNextPlayerPosition () {
        return currentTmpPosition;
    }

    public Vector3 GetNextStationSpeedVectorLocalPos () {
        return nextStationSpeedVectorLocalPos;
    }

    /// <summary>
    /// Builds directions from the committed station, or from the destination during a ride. It
    /// computes the neighbours directly instead of reading the cached fields.
    /// </summary>
    public SubwaySeeker.SubwayNavigationDirections GetSubwayDirrections () {
        var directions = new SubwaySeeker.SubwayNavigationDirections ();

        directions.currentLinePostion = currentPosition != null ? currentPosition : currentTmpPosition;
        directions.nextLinePosition = UpdateNextStation (directions.currentLinePostion);
        directions.prevLinePosition = UpdatePrevStation (directions.currentLinePostion);
        directions.otherLinePosition = UpdateOtherLineStation (directions.currentLinePostion);

        Debug.Log ("SubwayDirrection cur=" + directions.currentLinePostion);
        Debug.Log ("SubwayDirrection prev=" + directions.prevLinePosition);
        Debug.Log ("SubwayDirrection next=" + directions.nextLinePosition);
        Debug.Log ("SubwayDirrection other=" + directions.otherLinePosition);

        return directions;
    }
}
