using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Items;
using Interactables.Traps;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using PigeonCoopToolkit.AllTheTags.Internal;
using TEST;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode10" (LevelMeta/level10, out of the main chain): a subway station. SubwayController runs the station
    // map (PathGrid with the stations of lines S, B, G and C, the player's and the enemy's beacons, the map ui) and the two trains; each
    // train comes every trainArrivalPeriod with passengers from the actor pool, stops, and leaves (taking the player to the next or
    // previous station); the GPS tracker on the platform starts the boss's chase. Riding with the boss, the player pulls the
    // emergency brake in the tunnel; the final dialog with the boss is the level's objective, whose end moves the train on and finishes the level.
    public static class SubwayLevel
    {
        public const string Name = "scn_episode10";
        // The stations (id, line, map position); the player starts at line S's fifth. Lines B, G and C meet line S at S4 and S6:
        // every road of the boss (SubwayController's B2/G2/G5, G5/S2/S6, C2/C9/B4) runs along line S.
        static readonly (string id, SubwayRTSNode.SubwayLineE line, float x, float z)[] Stations =
        {
            ("B2", SubwayRTSNode.SubwayLineE.LineB, 30f, 10f), ("B4", SubwayRTSNode.SubwayLineE.LineB, 30f, 20f),
            ("G2", SubwayRTSNode.SubwayLineE.LineG, 50f, 20f), ("G5", SubwayRTSNode.SubwayLineE.LineG, 50f, 10f),
            ("S1", SubwayRTSNode.SubwayLineE.LineS, 0f, 0f), ("S2", SubwayRTSNode.SubwayLineE.LineS, 10f, 0f), ("S3", SubwayRTSNode.SubwayLineE.LineS, 20f, 0f),
            ("S4", SubwayRTSNode.SubwayLineE.LineS, 30f, 0f), ("S5", SubwayRTSNode.SubwayLineE.LineS, 40f, 0f), ("S6", SubwayRTSNode.SubwayLineE.LineS, 50f, 0f),
            ("C9", SubwayRTSNode.SubwayLineE.LineC, 60f, 0f), ("C2", SubwayRTSNode.SubwayLineE.LineC, 70f, 0f),
        };
        static readonly string[] Links = { "S1-S2", "S2-S3", "S3-S4", "S4-S5", "S5-S6", "S4-B2", "B2-B4", "S6-G5", "G5-G2", "S6-C9", "C9-C2" };
        static readonly Vector3 PoolPosition = new Vector3(0f, 0f, -30f);

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => Build(Content));
            Resources.Register("AI/SubwayBossActorEnterTrain", EnterTrain);
            Resources.Register("AI/SubwayBossActorTransit", Transit);
        }

        static void Content(GameObject episode, GameObject location)
        {
            var ground = Child(location, "Ground");
            ground.layer = LayerMask.NameToLayer("Ground");
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 40f);
            var actors = Child(location, Location.ACTORS_ROOT);
            Child(location, "A*").AddComponent<AstarPath>();
            // The actor pool, off the platform: the passengers the trains bring, and the boss.
            var pool = Child(location, "SubwayActorPool");
            pool.transform.position = PoolPosition;
            pool.AddComponent<SubwayActorPool>();
            for (int i = 0; i < 12; i++)
            {
                LevelPrefabs.Guest(actors, "Passenger_" + i, PoolPosition + new Vector3(i * 3f - 18f, 0f, -2f), Passenger());
            }
            var boss = LevelPrefabs.Guest(actors, "SubwayBoss", PoolPosition + new Vector3(0f, 0f, -5f), Passenger());
            boss.gameObject.AddTag("BOSS");
            var phone = Child(location.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a passenger runs to call the police
            phone.transform.position = new Vector3(8f, 0f, -3f);
            var objects = Child(location, Location.INTERACTABLE_OBJECTS_ROOT);
            LevelPrefabs.Pickup<ItemGPSTracker>(objects, "Item_GPSTracker", new Vector3(-6f, 0f, -2f));
            // The designer's scene keeps a player character placed for editor play; the episode replaces it at init (the beacon finds it on wake).
            Object.Instantiate(LevelPrefabs.Player(EpisodeController.CharacterTypeE.Darius), location.transform).transform.position = new Vector3(-8f, 0f, 0f);

            // The station map: line S's stations, each joined to its neighbours.
            var grid = Child(location, "PathGrid").AddComponent<SubwaySeeker>();
            var nodes = new Dictionary<string, SubwayRTSNode>();
            foreach (var s in Stations)
            {
                var node = Child(grid.gameObject, "Station_" + s.id).AddComponent<SubwayRTSNode>();
                node.currentLine = s.line;
                node.type = SubwayRTSNode.NodeTypeE.Station;
                node.stationID = s.id;
                node.transform.localPosition = new Vector3(s.x, 0f, s.z);
                node.connections = new SubwayRTSNode.SubwayNodeConnection[0];
                nodes[s.id] = node;
            }
            foreach (string link in Links)
            {
                var a = nodes[link.Split('-')[0]];
                var b = nodes[link.Split('-')[1]];
                a.connections = a.connections.Append(new SubwayRTSNode.SubwayNodeConnection { node = b.gameObject, weight = 1f }).ToArray();
                b.connections = b.connections.Append(new SubwayRTSNode.SubwayNodeConnection { node = a.gameObject, weight = 1f }).ToArray();
            }
            var player = Child(location, "PlayerBeacon").AddComponent<PlayerBeacon>();
            Child(location, "EnemyBeacon").AddComponent<EnemyBeacon>();

            var go = Child(location, "SubwayController");
            var dialog = go.AddComponent<SubwayTrainFinalDialog>();
            dialog.playerPhrase = new List<string> { "Subway/PlayerGotYou", "Subway/PlayerLastStop" };
            dialog.bossPhrase = new List<string> { "Subway/BossYouAgain", "Subway/BossNoWayOut" };
            var subway = go.AddComponent<SubwayController>();
            subway.crossing = Child(go, "Crossing");
            // The passage to the other line: the boss walks into it (Transit) and is off to the pool.
            var passage = Child(subway.crossing, "BossPassage");
            passage.transform.position = new Vector3(-10f, 0f, -1f);
            passage.layer = 19;
            passage.AddComponent<BoxCollider>();
            passage.AddComponent<InteractableObject>();
            passage.AddComponent<SubwayTransitToStation>();
            passage.AddTag("SUBWAY_TRANSIT");
            passage.AddTag("BOSS");
            subway.stations = Child(go, "Stations").AddComponent<JointObj>();
            subway.planes = new List<GameObject> { Child(go, "StationPlane") };
            var tunnelMan = Child(go, "TunelMan");
            tunnelMan.AddComponent<Image>();
            subway.tunelManAnimation = tunnelMan.AddComponent<Animation>();
            subway.stationTunel = Child(go, "StationTunel").AddComponent<Image>();
            Map(subway, player);
            var bossStation = Child(go, "BossStationSpawn").AddComponent<SubwayActorSpawner>();
            bossStation.bossSpawner = true;
            bossStation.actorFsm = EnterTrain(true);
            subway.bossStationSpawner = bossStation;

            var tunnel = Child(location, "Tunnel").AddComponent<Animator>();
            subway.trainArrivalControllerNext = Train(location, "TrainNext", new Vector3(0f, 0f, 4f), tunnel, SubwayTrainArrivalController.TrainDirectionE.NextStation);
            subway.trainArrivalControllerPrev = Train(location, "TrainPrev", new Vector3(0f, 0f, 10f), tunnel, SubwayTrainArrivalController.TrainDirectionE.PrevStation);

            // The escape: the final dialog on the braked train counts as speaking with the boss; then the train moves on and the level ends.
            var talk = ObjectivesLevel.Objective<SpeakWithCharactersObjective>(episode.transform.Find("_Objectives").gameObject, "Objective_StopTheTrain",
                "Objectives/SubwayStopTheTrain", ObjectiveBase.ObjectiveDoneStat.None, 0);
            talk.UseCounters = false;
            talk.targets.Add(boss);
            foreach (var train in new[] { subway.trainArrivalControllerNext, subway.trainArrivalControllerPrev })
            {
                talk.onDone.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(train.gameObject), MethodName = new BBParameter<string>("MoveTrain") });
            }
        }

        // The passengers' behaviour: stand and smoke.
        static FSM Passenger()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "SubwayPassenger";
            var smoke = fsm.AddActionState("Smoke", new PerformAction { action = CharacterAnimations.ActionAnimationId.SMOKE, minTime = 5f, maxTime = 10f });
            smoke.AddTransition(smoke, null);
            return fsm;
        }

        // The boss takes the train on his new road: he picks the door of the train going his way (SubwayBossSelectTrainExit) and walks in.
        // Getting off a train (CheckBossNextMove) both trains stand at the platform and he changes at once; put on a platform by the
        // station spawner, he first waits there for a train (SubwayBossWaitForTrain).
        static FSM EnterTrain() => EnterTrain(false);

        static FSM EnterTrain(bool waitOnPlatform)
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "SubwayBossActorEnterTrain";
            var select = fsm.AddActionState("SelectTrain", new SubwayBossSelectTrainExit());
            var enter = fsm.AddActionState("EnterTrain", new UseInteractableObject { target = new BBParameter<InteractableObject> { name = "usableIO" } });
            if (waitOnPlatform)
            {
                var wait = fsm.AddActionState("WaitForTrain", new SubwayBossWaitForTrain());
                select.AddTransition(wait, null);
                wait.AddTransition(enter, null);
            }
            else
            {
                select.AddTransition(enter, null);
            }
            return fsm;
        }

        // The boss gets off and goes on foot to the other line: the passage (his SUBWAY_TRANSIT door) takes him off the platform.
        static FSM Transit()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "SubwayBossActorTransit";
            var look = fsm.AddActionState("LookForPassage");
            var io = new BBParameter<InteractableObject> { name = "usableIO" };
            look.AddTransition(fsm.AddActionState("GoToOtherLine", new UseInteractableObject { target = io }),
                new InteractableObjectWithTag { targetInteractable = io, radius = 60f, tag = "SUBWAY_TRANSIT", ignoreVisibility = true });
            return fsm;
        }

        // The map ui: the zoom frame with its backgrounds, the scrolling map with the player's beacon, and the direction signs.
        static void Map(SubwayController subway, PlayerBeacon player)
        {
            var frame = Child(subway.gameObject, "MapFrame");
            frame.AddComponent<RectTransform>();
            frame.AddComponent<Mask>();
            frame.AddComponent<Image>();
            var zoom = frame.AddComponent<SubwayMapZoomController>();
            zoom.smallMapBg = Child(frame, "SmallMapBg").AddComponent<Image>();
            zoom.bigMapMapBg = Child(frame, "BigMapBg").AddComponent<Image>();
            zoom.scrollableBg = Child(frame, "ScrollableBg").AddComponent<Image>();
            zoom.zoomHelp = Child(frame, "ZoomHelp");
            zoom.zoomHelp.AddComponent<Image>();
            subway.zoomHelpLabel = zoom.zoomHelp.AddComponent<Ui.DynamicPromptImage>();
            subway.zoomHelpLabel.actionName = "Xray"; // the map zooms in while x-ray is held
            var map = Child(frame, "Map");
            subway.mapRect = map.AddComponent<RectTransform>();
            map.AddComponent<CanvasGroup>();
            var scroll = map.AddComponent<SubwayScrollMapToFollowPlayer>();
            scroll.mapImage = map.AddComponent<Image>();
            scroll.playerBeakon = player;

            var directions = subway.directionsControllerReq = Child(subway.gameObject, "Directions").AddComponent<SubwayDirectionsController>();
            directions.pool = Child(directions.gameObject, "Pool");
            foreach (var s in Stations)
            {
                Child(directions.pool, s.id).AddComponent<MeshRenderer>();
            }
            directions.directionPrev = Child(directions.gameObject, "Prev");
            directions.directionNext = Child(directions.gameObject, "Next");
            directions.currentStation = Child(directions.gameObject, "Current");
            directions.otherLineStation = Child(directions.gameObject, "OtherLine");
        }

        // A train: its animator (arrive, stand at the station, leave) with the clips' events: arriving brings the passengers (SpawnActors),
        // leaving sounds the departure, returns the wagon's passengers to the pool, takes the player to the next station and arms the
        // emergency brake when the boss rides with him (OnStartDeparture, ClearWagon, OnTrainDeparture, ActivateEmergencyBrake); MoveTrain
        // is not a clip's event: the escape objective's end calls it. The wagon has the trigger that finds who is inside, the roof, the passengers' seats, the boss's seat, the doors, the emergency brake and the damage trigger on the tracks;
        // the platform has the spawn point of the passengers waiting there.
        static SubwayTrainArrivalController Train(GameObject location, string name, Vector3 position, Animator tunnel, SubwayTrainArrivalController.TrainDirectionE direction)
        {
            var go = Child(location, name);
            go.transform.position = position;
            var anim = go.AddComponent<Animator>();
            anim.defaultState = "anim_subwayIdle";
            anim.AddTransition("MoveIn", "anim_subwayMoveIn", "anim_subwayIdle");
            anim.AddTransition(null, "anim_subwayIdleStation", "anim_subwayMoveIn");
            anim.AddTransition("MoveOut", "anim_subwayMoveOut", "anim_subwayIdleStation");
            anim.AddTransition(null, "anim_subwayIdle", "anim_subwayMoveOut");
            anim.SetStateLength("anim_subwayMoveIn", 2.2f);
            anim.SetStateLength("anim_subwayMoveOut", 2f);
            anim.AddBehaviour("anim_subwayMoveIn", ScriptableObject.CreateInstance<AnimationEvent>().Named("SpawnActors"));
            var behaviour = ScriptableObject.CreateInstance<SubwayTrainAnimationBehaviour>();
            foreach (string state in new[] { "anim_subwayMoveIn", "anim_subwayIdleStation", "anim_subwayMoveOut" })
            {
                anim.AddBehaviour(state, behaviour);
            }
            foreach (string e in new[] { "OnStartDeparture", "ClearWagon", "OnTrainDeparture", "ActivateEmergencyBrake" })
            {
                anim.AddBehaviour("anim_subwayMoveOut", ScriptableObject.CreateInstance<AnimationEvent>().Named(e));
            }

            var train = go.AddComponent<SubwayTrainArrivalController>();
            train.currentTrainDirection = direction;
            train.tunnelAnim = tunnel;
            var wagon = Child(go, "Wagon");
            train.collider = wagon.AddComponent<BoxCollider>();
            train.collider.size = new Vector3(12f, 3f, 3f);
            train.collider.enabled = false;
            wagon.AddComponent<SubwayWagon>().go = wagon;
            var inside = Child(wagon, "Inside");
            var trigger = inside.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(12f, 3f, 3f);
            inside.AddComponent<ChildTriggerController>();
            var roof = Child(wagon, "RoofTrigger");
            train.subwayRoofPlayerTrigger = roof.AddComponent<BoxCollider>();
            train.subwayRoofPlayerTrigger.isTrigger = true;
            roof.AddComponent<SubwayRoofTrigger>();
            var roofMesh = Child(wagon, "Roof").AddComponent<MeshFilter>();
            roofMesh.mesh.vertices = new[] { new Vector3(-6f, 3f, -1.5f), new Vector3(6f, 3f, -1.5f), new Vector3(-6f, 3f, 1.5f), new Vector3(6f, 3f, 1.5f) };
            roofMesh.gameObject.AddComponent<SubwayTrainRoofVertexColor>();
            train.trainIo = Child(wagon, "TrainIo");
            var doors = train.trainIo.AddComponent<SubwayTrainEntrance>();
            doors.entranceA = Door(train.trainIo, "DoorPlatform", new Vector3(0f, 0f, -2f));
            doors.entranceA.gameObject.AddTag("BOSS"); // the boss's way in
            doors.entranceB = Door(train.trainIo, "DoorWagon", Vector3.zero);
            doors.entranceB.gameObject.AddTag("SUBWAY_TRAIN_ENTER");
            for (int i = 0; i < 2; i++)
            {
                var seat = Child(wagon, "Seat" + i).AddComponent<SubwayActorSpawner>();
                seat.transform.localPosition = new Vector3(i * 6f - 3f, 0f, 0.5f);
                seat.entrance = doors.entranceB;
            }
            var bossSeat = Child(wagon, "BossSeat").AddComponent<SubwayActorSpawner>();
            bossSeat.bossSpawner = true;
            bossSeat.entrance = doors.entranceB;
            var back = Child(wagon, "ReturnToPool");
            back.layer = 19;
            back.AddComponent<InteractableObject>();
            back.AddComponent<ReturnActorToPoolInteractable>().contextHelp = "Leave";
            train.spawnStationPoint = Child(location, name + "_StationSpawn");
            var waiting = Child(train.spawnStationPoint, "Waiting").AddComponent<SubwayActorSpawner>();
            waiting.transform.position = new Vector3(direction == SubwayTrainArrivalController.TrainDirectionE.NextStation ? 3f : -3f, 0f, 1f);
            waiting.stationActorSpawner = true;
            waiting.actorFsm = Passenger();
            waiting.entrance = doors.entranceA;
            var rails = Child(go, "DamageTrigger");
            rails.AddComponent<BoxCollider>().isTrigger = true;
            rails.AddComponent<DamageTrigger>().killPlayer = true;
            var brake = Child(wagon, "EmergencyBrake");
            brake.transform.localPosition = new Vector3(2f, 0f, 1f);
            brake.layer = 19;
            brake.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f); // on the wagon's wall
            brake.AddComponent<Rigidbody>().isKinematic = true;
            brake.AddComponent<Interactables.Base.InteractableObject>();
            brake.AddComponent<MeshFilter>();
            brake.AddComponent<cakeslice.Outline>();
            train.brake = brake.AddComponent<EmergencyBrake>();
            train.brake.contextHelp = "Emergency brake";
            train.brake.ps = new List<ParticleSystem>();
            train.brake.tunnelAnim = tunnel;
            train.brake.trainlAnim = anim;
            train.brake.switchOn = Child(brake, "SwitchOn");
            train.brake.switchOn.AddComponent<MeshFilter>();
            return train;
        }

        static SubwayTrainEntranceInteractable Door(GameObject parent, string name, Vector3 position)
        {
            var go = Child(parent, name);
            go.transform.localPosition = position;
            go.layer = 19;
            go.AddComponent<BoxCollider>();
            go.AddComponent<InteractableObject>();
            return go.AddComponent<SubwayTrainEntranceInteractable>();
        }
    }
}
