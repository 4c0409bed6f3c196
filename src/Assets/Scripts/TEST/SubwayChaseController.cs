/*
 * Runs the subway chase scene. Awake wires up the player and enemy beacons, initialises the subway
 * graph, schedules the first train arrival after 5 s and picks one of three boss road maps. Update
 * then triggers both trains every trainArrivalPeriod seconds unless either train is braking. When
 * the player changes position, UpdateCrossingState refreshes the crossing object, station marker,
 * directions panel and A* graph from PlayerBeacon. The boss walks its road map leg by leg through
 * SubwaySeeker and EnemyBeacon, and is spawned on a station only when it stands still where the
 * player stands.
 */
using Interactables.Items;
using Pathfinding.Examples;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ui.Ingame;
using UI;
using Interactables.Items.Base;

public class SubwayController : MonoBehaviour {

    /// <summary>
    /// Shared timings in seconds. PlayerBeacon derives its ride time from the period minus both
    /// on-station delays.
    /// </summary>
    public static float trainArrivalTime = 2.2f;
    public static float trainOnstationAdditionalDelay = 3.2f;
    public static float trainArrivalPeriod = 24.0f;
    public static float trainOnStationDelay = 12.0f;
    public static float trainMovedWithPlayer = 10.0f;


    public bool IsChaseStarted;
    public EnemyBeacon enemyBeacon;
    public PlayerBeacon playerBeacon;
    public SubwayTrainArrivalController trainArrivalControllerPrev;
    public SubwayTrainArrivalController trainArrivalControllerNext;
    public GameObject crossing;
    public Image stationTunel;
    public Image tunelManImage;
    public Animation tunelManAnimation;
    public RectTransform mapRect;

    private CanvasGroup mapCG;
    public Actor bossActor;

    public SubwayActorSpawner bossStationSpawner;

    private List<string[][]> bossRoadsRandomList = new List<string[][]>();
    string[][] bossRoadMap;

    public bool isBossSpawned = false;

    private float timer;
    static private SubwayController instance;

    private int bossRoadmapIndex = -1;
    /// <summary>
    /// Found by object name on first use. It returns null while no SubwayController object exists,
    /// and nothing is cached in that case.
    /// </summary>
    static public SubwayController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject controllerObject= GameObject.Find("SubwayController");
                if(controllerObject!=null)
                {
                    instance = controllerObject.GetComponent<SubwayController>();
                }


            }

            return instance;
        }
    }

    private Vector2 defaultAnchorMin;
    private Vector2 defaultAnchorMax;

    public SubwayScrollMapToFollowPlayer subwayMapScroller;
    public SubwayMapZoomController mapZoomController;
    public SubwayDirectionsController directionsControllerReq;
    public JointObj stations;
    public List<GameObject> planes;
    private SubwayTrainFinalDialog finalDialog;
    private bool initPlayer = false;

    public Ui.DynamicPromptImage zoomHelpLabel;

    private Vector3 defaultMapPosition;

    private bool isMapShown = false;

    private WaitForSeconds trainArrival = new WaitForSeconds(5f);
    private WaitForSeconds updateAstarCorDelay = new WaitForSeconds(0.5f);
    // Use this for initialization
    void Awake () {
            finalDialog = GetComponent<SubwayTrainFinalDialog>();
        enemyBeacon = GameObject.Find("EnemyBeacon").GetComponent<EnemyBeacon>();
        playerBeacon = GameObject.Find("PlayerBeacon").GetComponent<PlayerBeacon>();
        tunelManImage = tunelManAnimation.GetComponent<Image>();
        subwayMapScroller = mapRect.GetComponent<SubwayScrollMapToFollowPlayer>();
        mapZoomController = mapRect.transform.parent.GetComponent<SubwayMapZoomController>();
        IsChaseStarted = false;
        // The seeker must be ready before PlayerBeacon.Init reads its line list. The beacon must
        // have a station before UpdateCrossingState reads its stationID.
        SubwaySeeker.Instance.Init();

        playerBeacon.Init();


        UpdateCrossingState();
        // Each train reports when it leaves the station. CheckAndUpdateState refreshes the scene
        // only for the train carrying the player.
        Instance.trainArrivalControllerNext.onTrainMoveOut += CheckAndUpdateState;
        Instance.trainArrivalControllerPrev.onTrainMoveOut += CheckAndUpdateState;


        mapCG = mapRect.GetComponent<CanvasGroup>();

        // START
        StartCoroutine(DefaultTrainArrival());


        //стартовый roadMap
        var line1 = new string[][]  {   new string[]{"B2", "G2" },
                                        new string[]{"G2", "G5" },
                                        new string[]{"G5", "B2" }};
        var line2 = new string[][]  {   new string[]{"G5", "S2" },
                                        new string[]{"S2", "S6" },
                                        new string[]{"S6", "G5" }};

        var line3 = new string[][]  {   new string[]{"C2", "C9" },
                                        new string[]{"C9", "B4" },
                                        new string[]{"B4", "C2" }};
        
        // Each road map is a closed loop of three legs given as [from, to] station-name pairs. The
        // last leg ends where the first one starts, so the boss can cycle through them.
        bossRoadsRandomList.Add(line1);
        bossRoadsRandomList.Add(line2);
        bossRoadsRandomList.Add(line3);

        bossRoadMap = bossRoadsRandomList[Random.Range(0, bossRoadsRandomList.Count)];
        // Starts at -1 so that the first BossNewRoad advances to leg 0.
        bossRoadmapIndex = -1;
    }

    public void UpdateControllerPrompt(int playerID)
    {
        zoomHelpLabel.UpdateImage(playerID);
    }

    /// <summary>
    /// Runs from Update every frame until it completes, disabling skills and clearing the
    /// inventories of all player characters. If a player has no inventory it returns before
    /// initPlayer is set, so the whole pass repeats on the next frame.
    /// </summary>
    private void DisableUseSkillForAllPlayers()
    {
        foreach (var playerChar in GameObject.FindGameObjectsWithTag("PlayerCharacter"))
        {
            playerChar.GetComponent<PlayerCharacterActions>().disableSkill = true;

            var inv = playerChar.GetComponent<PlayerCharacterBase>().inventory;

            if (inv == null)
                return;

            List<Item> items = inv.items.ToList();

            // DestoryAllItem is called once for each non-null item found.
            items.ForEach(e => {
                if (e != null)
                   inv.DestoryAllItem();
            });
            
         
        }
        initPlayer = true;
    }

    public void StartChase()
    {
        // This guard ensures the boss road is started only once per chase.
        if (IsChaseStarted)
            return;
        IsChaseStarted = true;
        BossNewRoad();
   

    }

    public void SetActivePlane(bool state)
    {
        foreach (var item in planes)
        {
            item.SetActive(state);
        }
    }

    IEnumerator DefaultTrainArrival()
    {
        yield return trainArrival;
        InitTrainArrival();
    }

    // FINAL
    public void StartFinalDialog()
    {
        finalDialog.StartPlayersPhrase();
    }

    //new roadMap for Boss
    public void BossNewRoad()
    {
        // Advances to the next leg with wrap-around. With three legs the index goes 0, 1, 2, then
        // from 2 back to -1 and up to 0. The path found between the leg's two stations becomes the
        // enemy's route.
        if (bossRoadmapIndex == bossRoadMap.Length-1)
        {
            bossRoadmapIndex = -1;
        }
        bossRoadmapIndex++;
        SubwaySeeker.Instance.FindPath(bossRoadMap[bossRoadmapIndex][0], bossRoadMap[bossRoadmapIndex][1]);
        enemyBeacon.Init(SubwaySeeker.Instance.targetPath);

    }

    // Update is called once per frame
    void Update () {

        if (!initPlayer)
            DisableUseSkillForAllPlayers();


        // The timer is reset only inside InitTrainArrival. While either train holds its emergency
        // brake the timer keeps growing, and both trains arrive on the first frame after the
        // brakes are released.
        timer += Time.deltaTime;
        if (timer > trainArrivalPeriod)
        {
            if (!trainArrivalControllerNext.brake.GetEmergencyBreak() && !trainArrivalControllerPrev.brake.GetEmergencyBreak())
            {
                InitTrainArrival();
            }
        }


    }

    private void StartMovement()
    {

    }

    //поезд прибывает
    private void InitTrainArrival()
    {
        trainArrivalControllerNext.Arrive();
        trainArrivalControllerPrev.Arrive();

        timer = 0;
    }

    /// <summary>
    /// Restores arrival permission on either train that lost it; PlayerBeacon calls this when a
    /// ride starts.
    /// </summary>
    public void ResetTrainPermisions()
    {
        if (!trainArrivalControllerNext.canArrive)
            trainArrivalControllerNext.UpdateArrivalPermision(true);

        if (!trainArrivalControllerPrev.canArrive)
            trainArrivalControllerPrev.UpdateArrivalPermision(true);
    }



    /// <summary>
    /// Returns true only when both beacons are heading to the same non-null station.
    /// </summary>
    public bool IsEnemyInsideTrainWithPlayer()
    {
        SubwayRTSNode playerNode = playerBeacon.GetNextPlayerPosition();
        SubwayRTSNode enemyNode = enemyBeacon.GetNextStation();
        
        if (enemyNode != null && enemyNode != null && playerNode == enemyNode)
            return true;
        return false;
    }

    public void ShowTunelImage()
    {
        // Fades the tunnel overlay to opaque black over 0.7 s. PlayerBeacon waits 0.8 s after
        // calling this, so the fade is complete before positions change.
        stationTunel.DOColor(new Color(0, 0, 0, 1f), 0.7f).OnComplete(()=> { });
    }

    public void HideTunelImage()
    {
        // Directions are rebuilt before the 0.5 s fade back to transparent.
        directionsControllerReq.UpdateDirections(playerBeacon.GetSubwayDirrections());
        stationTunel.DOColor(new Color(0, 0, 0, 0f), 0.5f);
    }

    /// <summary>
    /// The refresh runs only for the train that carries the player.
    /// </summary>
    public void CheckAndUpdateState(SubwayTrainArrivalController subwayTrain)
    {
        if (subwayTrain.isPlayerInside)
        {
            UpdateCrossingState();
        }

    }


    public void CheckAndUpdateCrossingState()
    {
        UpdateCrossingState();
    }

    /// <summary>
    /// Needs playerBeacon.currentPosition or currentTmpPosition to be set, because the station ID
    /// is read from whichever one is present. The A* rescan happens 0.5 s later through
    /// UpdateAstarCor.
    /// </summary>
    private void UpdateCrossingState()
    {
        // The crossing object shows when a cross-line station exists at the current station or at
        // the ride's destination.
        if (playerBeacon.otherTmpLineStation != null || playerBeacon.otherLineStation != null)
        {
            crossing.SetActive(true);
        }
        else
        {
            crossing.SetActive(false);
        }

        // Station actors of both trains go back to the pool on every refresh.
        trainArrivalControllerNext.MoveActorToPoolFromStation();
        trainArrivalControllerPrev.MoveActorToPoolFromStation();

        SubwayRTSNode currentNode = playerBeacon.currentPosition != null ? playerBeacon.currentPosition : playerBeacon.currentTmpPosition;


        stations.SetCurrStation(currentNode.stationID);
        directionsControllerReq.UpdateDirections(playerBeacon.GetSubwayDirrections());
        StartCoroutine(UpdateAstarCor());
    }

    IEnumerator UpdateAstarCor()
    {
        yield return updateAstarCorDelay;
        AstarPath.active.Scan();
    }

    public void ZoomInMap()
    {       
        subwayMapScroller.ResetPos();
        mapZoomController.ZoomIn();
    }

    public void ZoomOutMap()
    {
        // Map alignment is recomputed only when leaving the zoomed-in state.
        if (mapZoomController.IsZoomedIn())
        {
            subwayMapScroller.UpdateMapAlignemt();
        }

        mapZoomController.ZoomOut();
       
    }

    public void ShowMap()
    {
        mapZoomController.ShowMap();
        subwayMapScroller.UpdateMapAlignemt();
    }

    public void HideMap()
    {
        mapZoomController.HideMap();
        
    }



    public void OnPlayerTransitToOtherLine()
    {

        // If the boss is already on the map, there is nothing to do.
        if (isBossSpawned)
            return;

        SpawnBossOnStation();


    }

    public void OnBossArrivalToOtherLine()
    {
        if (isBossSpawned)
            return;

        // A boss that has finished its leg gets the next one before the spawn check.
        if (instance.enemyBeacon.IsTargetReached())
        {
            BossNewRoad();

            
        }

        SpawnBossOnStation();
       

    }

    private void SpawnBossOnStation()
    {
        // Spawns the boss only when the player and the boss share a station and the boss beacon is
        // not moving.
        if (playerBeacon.currentPosition == enemyBeacon.GetCurrentStation() && !enemyBeacon.IsMoving())
        {
            bossStationSpawner.SpawnBossOnStation();
        }
    }

    public void OnBossReachedRoadMapTarget()
    {
        // The boss keeps its leg while the player stands on the boss's station; otherwise it
        // starts the next leg.
        if (playerBeacon.currentPosition != enemyBeacon.GetCurrentStation())
        {
            BossNewRoad();
        }
    }
}
