/*
 * Runs one subway train through its station cycle. Arrive plays the arrival sound, starts the
 * "MoveIn" animation and launches a timed coroutine that unlocks the doors, restores the roof and
 * fires "MoveOut". Public hooks such as OnTrainArrived, OnStartDeparture and OnTrainDeparture
 * advance the player and enemy beacons on SubwayController. They also move passengers under the
 * train collider or back under "_Actors", and switch camera, roof and location borders depending
 * on whether the player rode along. SpawnActors fills the wagon and may place the boss once the
 * chase reaches the player's station. isPlayerInside and isBossInside, set by triggers and
 * spawning, gate most of these steps.
 */
using NodeCanvas.StateMachines;
using Interactables.Base;
using Assets.Scripts.Audio;
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using System.Linq;
using Assets.Scripts.Misc.EmmiterPool;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class SubwayTrainArrivalController : MonoBehaviour
{
    public enum TrainDirectionE
    {
        None,
        NextStation,
        PrevStation
    }
    public delegate void OnSubwayTrainChangeState(SubwayTrainArrivalController var);
    /// <summary>
    /// Chooses which beacon move happens on departure and which end of the line counts as final in
    /// CheckFinalStation; with None, both of those checks stay false.
    /// </summary>
    public TrainDirectionE currentTrainDirection = TrainDirectionE.None;
    public new BoxCollider collider;
    public GameObject trainIo;
    public GameObject spawnStationPoint;
    public Animator tunnelAnim;
    public Animator anim;
    public bool isPlayerInside;
    public BoxCollider subwayRoofPlayerTrigger;
    public OnSubwayTrainChangeState onTrainArrival;
    public OnSubwayTrainChangeState onTrainDeparture;
    public OnSubwayTrainChangeState onTrainMoveOut;
    public SubwayActorSpawner bossActorSpawner;
    public bool isBossInside;
    /// <summary>
    /// Grows by Time.deltaTime every frame and is reset to zero when MoveOutCor starts, so it
    /// measures seconds since the last arrival.
    /// </summary>
    public float trainOnStationTime;
    public Interactables.Traps.EmergencyBrake brake;
    /// <summary>
    /// Guards HideRoof and ShowRoof so that trainRoof is called only when the roof state actually
    /// changes.
    /// </summary>
    bool roofIsHiden;

    DamageTrigger _dt;
    ChildTriggerController childTrigger;
    private ReturnActorToPoolInteractable returnActor;
    private bool trainOnStation;
    /// <summary>
    /// Written through UpdateArrivalPermision; while false, Arrive returns at once.
    /// </summary>
    public bool canArrive = true;
    List<InteractableObject> listTrainIo;

    SubwayTrainRoofVertexColor trainRoof;
    GameObject actors;

    List<SubwayActorSpawner> actorTransitHandler;
    List<SubwayActorSpawner> actorStationHandler;

    PlayerChaseCameraMotor playerCamera;
    PlayerCharacter player;
    SubwayWagon subwayWagon;


    void Awake()
    {
        actors = GameObject.Find("_Actors");
        // Transit spawners are this train's child spawners that are neither station nor boss
        // spawners; station spawners are found under spawnStationPoint instead.
        actorTransitHandler =
            GetComponentsInChildren<SubwayActorSpawner>().Where(
                i => !i.stationActorSpawner && !i.bossSpawner).ToList();

        // First throws InvalidOperationException if no child spawner has bossSpawner set.
        bossActorSpawner = GetComponentsInChildren<SubwayActorSpawner>().Where(i => i.bossSpawner).ToList().First();

        actorStationHandler = spawnStationPoint.GetComponentsInChildren<SubwayActorSpawner>().Where(i => i.stationActorSpawner && !i.bossSpawner).ToList();

        anim = GetComponent<Animator>();
        childTrigger = GetComponentInChildren<ChildTriggerController>();
        subwayWagon = GetComponentInChildren<SubwayWagon>();
        returnActor = GetComponentInChildren<ReturnActorToPoolInteractable>();
        _dt = GetComponentInChildren<DamageTrigger>();
        listTrainIo = trainIo.GetComponentsInChildren<InteractableObject>().ToList();
        trainRoof = GetComponentInChildren<SubwayTrainRoofVertexColor>();

        // The roof trigger stays off until SpawnActors enables it; MoveOutCor and StartMoveOut
        // turn it off again.
        subwayRoofPlayerTrigger.enabled = false;

        // EpisodeController.instance and its cameras must already exist when Awake runs.
        playerCamera = EpisodeController.instance.cameras.defaultHandler.GetComponent<PlayerChaseCameraMotor>();
    }

    public void ActiveDamageTrigger(bool state)
    {
        _dt.gameObject.SetActive(state);
    }

    void Update()
    {
        trainOnStationTime += Time.deltaTime;

        // The player is looked up again every frame until GetPlayerCharacter(0) returns a
        // character.
        if (player == null)
        {
            player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        }
        // playBlood latches, so the death effect plays once; nothing in this class resets it.
        if (player != null && player.health.IsDead() && !playBlood)
        {
            playBlood = true;
            PlayBlood();
        }
    }

    public void MoveTrain()
    {
        if (!isPlayerInside) return;
        StartCoroutine(PlayAnimMove());
    }

    /// <summary>
    /// Waits 3 s, sets FinishMove on the tunnel animator, waits 3 s more and ends the game, so
    /// FinishGame comes 6 s after MoveTrain.
    /// </summary>
    IEnumerator PlayAnimMove()
    {
        yield return new WaitForSeconds(3f);

        tunnelAnim.SetBool("FinishMove", true);

        yield return new WaitForSeconds(3f);

        EpisodeController.instance.FinishGame();
    }

    private bool playBlood;
    void PlayBlood()
    {
        GameObject bloodPlayerObj = new GameObject();
        // The effect anchor sits 3 units above the player and 3 units toward −z; a player at (1,
        // 0, 5) gives (1, 3, 2).
        bloodPlayerObj.transform.position =
            new Vector3(this.player.transform.position.x, this.player.transform.position.y + 3f, this.player.transform.position.z - 3f);
        EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.Anihilation, bloodPlayerObj.transform, false, 15f);
    }

    public void PlayTunnelAnim()
    {
        if (tunnelAnim == null || !isPlayerInside) return;
        tunnelAnim.SetBool("MoveIn", true);
    }

    public void TrainMoveInTunnel()
    {
        if (isPlayerInside)
        {
            StartCoroutine(MoveWithPlayer());
        }
    }

    /// <summary>
    /// Does nothing while the boss is aboard; otherwise fires MoveToStart, notifies onTrainMoveOut,
    /// and clears the tunnel MoveIn flag 6 s later.
    /// </summary>
    IEnumerator MoveWithPlayer()
    {
        if (!isBossInside)
        {
            anim.SetTrigger("MoveToStart");
            if (onTrainMoveOut != null) onTrainMoveOut(this);
            yield return new WaitForSeconds(6f);

            if (tunnelAnim != null)
            {
                tunnelAnim.SetBool("MoveIn", false);
            }
        }
    }

    public void StopTunnelAnimation()
    {
        if (tunnelAnim != null)
        {
            tunnelAnim.SetBool("MoveIn", false);
        }
    }

    public void ActivateEmergencyBrake()
    {
        // Both the boss and the player must be aboard for the brake to be set up.
        if (isBossInside&&isPlayerInside)
        {
            brake.SetInTunnel();
            SubwayController.Instance.HideMap();
            StartCoroutine(brake.ChangeItemOutline());
        }
    }

    /// <summary>
    /// The default false means that a bare SetLocked() call unlocks every interactable the child
    /// trigger has collected.
    /// </summary>
    void SetLocked(bool state = false)
    {
        foreach (var io in childTrigger.ioList)
        {
            io.isLocked = state;
        }
    }

    /// <summary>
    /// Runs at the end of OnTrainDeparture, after ParentToTrain has read these lists, so the next
    /// stop collects a fresh set.
    /// </summary>
    void ClearAllInTrain()
    {
        childTrigger.actors.Clear();
        childTrigger.ioList.Clear();
    }
    public void SpawnActors()
    {
        if (player != null && player.health.IsDead())
        {
            return;
        }

        // Beacon arrivals are registered first, because the chase checks below compare the
        // beacons' current stations.
        ChangeStation();
        SubwayController.Instance.SetActivePlane(true);

        // A new list is made on every arrival; SpawnActorsOnStation adds to it, so SpawnActors
        // must run before it.
        peoplesOnStation = new List<Actor>();

        subwayWagon.startCheck = false;

        // When the player rode in, the existing passengers are kept and handed back to "_Actors",
        // and camera and borders return to their station values.
        if (SubwayController.Instance.playerBeacon.IsPlayerInTrain && isPlayerInside)
        {
            peoplesOnStation.AddRange(childTrigger.actors);
            ParentToActor();
            ChangeCameraMove(false);
            ChangeLocationBorders(16.8f);

            SubwayController.Instance.playerBeacon.SetPlayerParent(null);

            actorTransitHandler.ForEach(a => {
                // Each transit spawner takes the nearest non-boss passenger within 2.2 units, or
                // null; passengers at 1.5 and 3.0 units give the 1.5 one, and a nearest one at 2.5
                // gives null.
                a.ActivateIOExist(childTrigger.actors.OrderBy(o => Vector3.Distance(o.transform.position, a.transform.position)).Where(b => !AllTheTags.HasTag(b.gameObject, "BOSS")).ToList().FirstOrDefault(i => Vector3.Distance(i.transform.position, a.transform.position) < 2.2f));
            });

            subwayRoofPlayerTrigger.enabled = true;

        }
        else
        {
            // When the player did not ride in, each transit spawner spawns a fresh occupant, and
            // every occupant is tracked for later return.
            actorTransitHandler.ForEach(a =>
            {
                a.SpawnInTrain();
                if (a.actorOccupant != null)
                {
                    peoplesOnStation.Add(a.actorOccupant);
                }
            });

            subwayRoofPlayerTrigger.enabled = true;

            if (!SubwayController.Instance.IsChaseStarted) return;

            Debug.Log("enemy cur st " + SubwayController.Instance.enemyBeacon.GetCurrentStation());
            Debug.Log("player cur st " + SubwayController.Instance.playerBeacon.currentPosition);
            // The boss is considered only while the enemy beacon stands at the player's current
            // station.
            if (SubwayController.Instance.enemyBeacon.GetCurrentStation() == null || SubwayController.Instance.enemyBeacon.GetCurrentStation() != SubwayController.Instance.playerBeacon.currentPosition) return;

            // The sign of the direction must match the train: positive goes with NextStation and
            // negative with PrevStation; zero spawns no boss.
            var dirrect = SubwaySeeker.Instance.EnemyTrainMovementDirrection(SubwayController.Instance.enemyBeacon.GetCurrentStation(), SubwayController.Instance.enemyBeacon.GetPrevStation());

            if (!SubwayController.Instance.isBossSpawned && !isBossInside && currentTrainDirection == TrainDirectionE.NextStation && dirrect > 0)
            {
                bossActorSpawner.SpawnBossInTrain();
                isBossInside = true;
            }
            if (!SubwayController.Instance.isBossSpawned && !isBossInside && currentTrainDirection == TrainDirectionE.PrevStation && dirrect < 0)
            {
                bossActorSpawner.SpawnBossInTrain();
                isBossInside = true;
            }
        }
    }

    List<Actor> peoplesOnStation;
    public void SpawnActorsOnStation()
    {
        if (player != null && player.health.IsDead())
        {
            return;
        }

        actorStationHandler.ForEach(a =>
        {
            a.SpawnOnStation();
            if (a.actorOccupant != null)
            {
                peoplesOnStation.Add(a.actorOccupant);
            }
        });

    }


    /// <summary>
    /// The train leaves trainOnStationDelay + 3.2 s after arrival: 0.2 s, unlock, 2.9 s, roof
    /// trigger off and roof shown, 0.1 s, then MoveOut. CheckFinalStation's StopAllCoroutines
    /// cancels this at a line end.
    /// </summary>
    IEnumerator MoveOutCor()
    {
        trainOnStationTime = 0f;
        yield return new WaitForSeconds(SubwayController.trainOnStationDelay);
        yield return new WaitForSeconds(.2f);
        SetLocked();
        yield return new WaitForSeconds(2.9f);

        subwayRoofPlayerTrigger.enabled = false;


        ShowRoof();

        yield return new WaitForSeconds(.1f);

        StartMoveOut();
    }

    public void StartMoveOut()
    {
        anim.SetTrigger("MoveOut");
        subwayRoofPlayerTrigger.enabled = false;
    }

    /// <summary>
    /// Only tracked actors that are still parented under "_Actors" and not tagged BOSS are
    /// returned; the list is emptied afterwards.
    /// </summary>
    public void MoveActorToPoolFromStation()
    {
        if (peoplesOnStation == null)
        {
            return;
        }
        foreach (var o in peoplesOnStation)
        {
            if (o != null)
            {
                if (o.transform.parent.name == "_Actors" && !AllTheTags.HasTag(o.gameObject, "BOSS"))
                {
                    returnActor.ReturnActorFromTrain(o.gameObject);
                }
            }
        }
        peoplesOnStation.Clear();
    }


    /// <summary>
    /// The boss goes back through SubwayActorPool.ReturnBossActor; other passengers go back through
    /// returnActor.
    /// </summary>
    void MoveActorToPool()
    {
        foreach (var o in childTrigger.actors)
        {
            if (o != null)
            {
                if (AllTheTags.HasTag(o.gameObject, "BOSS"))
                {
                    isBossInside = false;
                    SubwayActorPool.Instance.ReturnBossActor();
                }
                else
                {
                    returnActor.ReturnActorFromTrain(o.gameObject);
                }
            }
        }
        // isBossInside ends up false even when no boss was found in the trigger.
        if (isBossInside)
        {
            isBossInside = false;
        }
    }
    public void Arrive()
    {
        // No arrival happens while the arrival permission is off or while the player and the boss
        // are both aboard.
        if (!canArrive || (isPlayerInside && isBossInside)) return;

        AppController.instance.audio.Stop(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Departure, FMOD.Studio.STOP_MODE.IMMEDIATE);
        AppController.instance.audio.Play(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Arrival, true);

        if (isPlayerInside)
        AppController.instance.audio.Stop(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Moving, FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        trainOnStation = true;
        // Restarts anim_subwayIdle from time 0 (layer −1 finds the state by name) so that MoveIn
        // fires from a known state.
        anim.Play("anim_subwayIdle", -1, 0);
        anim.SetTrigger("MoveIn");

        collider.enabled = true;

        StartCoroutine(MoveOutCor());
    }

    /// <summary>
    /// Permission is first reset to true. At the last node going NextStation, or the first going
    /// PrevStation, pending coroutines stop, arrivals are barred and the train's interactables
    /// lock; for line [A, B, C], position C with NextStation is final.
    /// </summary>
    public void CheckFinalStation(SubwayRTSNode playerBeaconCurrentPosition, List<SubwayRTSNode> playerBeaconCurrentSubwayLine)
    {
        UpdateArrivalPermision(true);
        if ((playerBeaconCurrentSubwayLine.Last() == playerBeaconCurrentPosition && currentTrainDirection == TrainDirectionE.NextStation)
            || (playerBeaconCurrentSubwayLine.First() == playerBeaconCurrentPosition && currentTrainDirection == TrainDirectionE.PrevStation))
        {
            StopAllCoroutines();
            UpdateArrivalPermision(false);
            SetLockedTrainIo(true);
        }
        else
        {
            SetLockedTrainIo(false);
        }
    }

    private void SetLockedTrainIo(bool state)
    {
        foreach (var i in listTrainIo)
        {
            i.isLocked = state;
        }
    }

    /// <summary>
    /// Changes canArrive only when the direction is NextStation or PrevStation; with None it stays
    /// as it is.
    /// </summary>
    public void UpdateArrivalPermision(bool val)
    {
        if (currentTrainDirection == TrainDirectionE.NextStation)
        {
            canArrive = val;
        }
        if (currentTrainDirection == TrainDirectionE.PrevStation)
        {
            canArrive = val;
        }
    }

    void ChangeStation()
    {
        // The player's beacon arrives only while the player is in the train, and the enemy's
        // beacon only once the chase has started.
        if (SubwayController.Instance.playerBeacon.IsPlayerInTrain)
        {
            SubwayController.Instance.playerBeacon.TriggerArrival();
        }
        if (SubwayController.Instance.IsChaseStarted)
        {
            SubwayController.Instance.enemyBeacon.TriggerArrival();
        }
    }
    public void OnTrainArrived()
    {
        ActiveDamageTrigger(false);
        // The boss decision is made before CheckFinalStation can stop coroutines or bar arrivals.
        CheckBossNextMove();
        CheckFinalStation(SubwayController.Instance.playerBeacon.currentPosition, SubwayController.Instance.playerBeacon.currentSubwayLine);
        if (onTrainArrival != null) onTrainArrival(this);
    }

    public void OnStartDeparture()
    {
        AppController.instance.audio.Stop(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Arrival, FMOD.Studio.STOP_MODE.IMMEDIATE);
        AppController.instance.audio.Play(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Departure, true);

        if (isPlayerInside)
            AppController.instance.audio.Play(subwayWagon.gameObject, AudioBank.AudioSample.Traine_Moving, true);
    }

    public void OnTrainDeparture()
    {
        trainOnStation = false;
        collider.enabled = false;

        // The player's beacon advances only when the player rode along, in the train's direction.
        if (isPlayerInside && currentTrainDirection == TrainDirectionE.NextStation)
        {
            SubwayController.Instance.playerBeacon.MoveToNextStation();
        }
        if (isPlayerInside && currentTrainDirection == TrainDirectionE.PrevStation)
        {
            SubwayController.Instance.playerBeacon.MoveToPrevStation();
        }

        if (!isPlayerInside)
        {
            ShowRoof();
        }
        else
        {
            // A riding player gets the hidden roof, passengers parented to the train, the chase
            // camera and borders widened to 230 (against 16.8 at a station).
            subwayWagon.startCheck = true;
            HideRoof();
            ParentToTrain();
            if (!player.health.IsDead())
            {
                // A dead player is not parented to the moving train.
                SubwayController.Instance.playerBeacon.SetPlayerParent(collider.transform);
            }
            SubwayController.Instance.SetActivePlane(false);
            PlayTunnelAnim();
            ChangeCameraMove(true);
            ChangeLocationBorders(230);
        }

        // The enemy beacon departs once the chase has started and either the boss is not spawned
        // yet or the boss is on this train.
        if (((SubwayController.Instance.isBossSpawned && isBossInside) || !SubwayController.Instance.isBossSpawned) && SubwayController.Instance.IsChaseStarted)
        {
            SubwayController.Instance.enemyBeacon.TriggerDeparture();
        }
        ClearAllInTrain();
    }

    public void ClearWagon()
    {
        if (!isPlayerInside)
        {
            MoveActorToPool();
        }
    }

    void ChangeLocationBorders(float width)
    {
        Location.current.locationBorders.sideExtents = width;
    }

    void ChangeCameraMove(bool state)
    {
        playerCamera.InTrain = state;
    }

    /// <summary>
    /// Also sets isBossInside when a BOSS-tagged actor is among the collected passengers.
    /// </summary>
    void ParentToTrain()
    {
        foreach (var a in childTrigger.actors)
        {
            if (a != null)
            {
                a.transform.SetParent(collider.transform);
                if (AllTheTags.HasTag(a.gameObject, "BOSS"))
                {
                    isBossInside = true;
                }
            }
        }
    }

    void ParentToActor()
    {
        foreach (var a in childTrigger.actors)
        {
            a.transform.SetParent(actors.transform);
        }
    }

    public void OnPlayerEnter()
    {
        // State changes only while the train stands at a station, so the trigger is ignored in
        // transit.
        if (trainOnStation)
        {
            SubwayController.Instance.playerBeacon.IsPlayerInTrain = true;
            isPlayerInside = true;
            playerCamera.BlockLookShift = true;
        }
    }

    public void OnPlayerExit()
    {
        if (trainOnStation)
        {
            SubwayController.Instance.playerBeacon.IsPlayerInTrain = false;
            isPlayerInside = false;
            playerCamera.BlockLookShift = false;
        }
    }

    public void OnBossExit()
    {
        isBossInside = false;
    }

    public void OnPlayerEnterRoofTrigger()
    {
        HideRoof();
    }
    public void OnPlayerExitRoofTrigger()
    {
        ShowRoof();
    }
    void HideRoof()
    {
        if (roofIsHiden)
        {
            return;
        }
        roofIsHiden = true;
        trainRoof.HideTrainRoof();

    }

    void ShowRoof()
    {
        // The roof is never shown while the player is inside.
        if (!roofIsHiden || isPlayerInside)
        {
            return;
        }
        roofIsHiden = false;
        trainRoof.ShowTrainRoof();
    }

    /// <summary>
    /// Neighbours are clamped at the line ends, so at index 0 the previous station is the station
    /// itself. For [A, B, C] at B with NextStation, an enemy heading to C that has not reached its
    /// target stays aboard. Otherwise a reached target sends the boss onto a new road, and any
    /// other case makes it transit.
    /// </summary>
    void CheckBossNextMove()
    {
        if (!isBossInside)
        {
            return;
        }
        List<SubwayRTSNode> sl = SubwaySeeker.Instance.GetSubwayLine(SubwayController.Instance.enemyBeacon.GetCurrentStation());

        var curStationIndex = sl.IndexOf(SubwayController.Instance.enemyBeacon.GetCurrentStation());
        SubwayRTSNode nextStat = sl[Mathf.Clamp(curStationIndex + 1, 0, sl.Count - 1)];
        SubwayRTSNode prevStat = sl[Mathf.Clamp(curStationIndex - 1, 0, sl.Count - 1)];

        if (currentTrainDirection == TrainDirectionE.NextStation && nextStat == SubwayController.Instance.enemyBeacon.GetNextStation() && !SubwayController.Instance.enemyBeacon.IsTargetReached())
            return;

        if (currentTrainDirection == TrainDirectionE.PrevStation && prevStat == SubwayController.Instance.enemyBeacon.GetNextStation() && !SubwayController.Instance.enemyBeacon.IsTargetReached())
            return;

        if(SubwayController.Instance.enemyBeacon.IsTargetReached())
        {
            BossExitTrainAndEnterTrain();
        }else
        {
            BossExitTrainAndTransit();
        }
    }

    void BossExitTrainAndEnterTrain()
    {
        SubwayController.Instance.BossNewRoad();
        // Loads the enter-train behaviour from Resources before the boss is sent off through its
        // spawner.
        bossActorSpawner.actorFsm = Resources.Load<FSM>("AI/SubwayBossActorEnterTrain");
        bossActorSpawner.ActivateIOExist(bossActorSpawner.actorOccupant);
    }

    void BossExitTrainAndTransit()
    {
        // Restores the spawner's occupant from SubwayController.bossActor when the spawner has
        // lost it.
        if (isBossInside && bossActorSpawner.actorOccupant == null)
        {
            bossActorSpawner.actorOccupant = SubwayController.Instance.bossActor;
        }
        bossActorSpawner.actorFsm = Resources.Load<FSM>("AI/SubwayBossActorTransit");
        bossActorSpawner.ActivateIOExist(bossActorSpawner.actorOccupant);
    }
}
