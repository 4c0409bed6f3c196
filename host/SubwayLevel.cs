using System.Collections.Generic;
using Interactables.Traps;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode10" (LevelMeta/level10, out of the main chain): a subway station. SubwayController runs the station
    // map (PathGrid with line S's stations, the player's and the enemy's beacons, the map ui) and the two trains; each train comes
    // every trainArrivalPeriod, stops, and leaves. A train arriving with the player inside finishes the level.
    public static class SubwayLevel
    {
        public const string Name = "scn_episode10";
        static readonly string[] Stations = { "S1", "S2", "S3", "S4", "S5", "S6" };

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => Build(Content));
        }

        static void Content(GameObject episode, GameObject location)
        {
            var ground = Child(location, "Ground");
            ground.layer = LayerMask.NameToLayer("Ground");
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 40f);
            Child(location, Location.ACTORS_ROOT);
            Child(location, "A*").AddComponent<AstarPath>();
            // The designer's scene keeps a player character placed for editor play; the episode replaces it at init (the beacon finds it on wake).
            Object.Instantiate(LevelPrefabs.Player(EpisodeController.CharacterTypeE.Darius), location.transform).transform.position = new Vector3(-8f, 0f, 0f);

            // The station map: line S's stations, each joined to its neighbours.
            var grid = Child(location, "PathGrid").AddComponent<SubwaySeeker>();
            var nodes = new List<SubwayRTSNode>();
            foreach (string id in Stations)
            {
                var node = Child(grid.gameObject, "Station_" + id).AddComponent<SubwayRTSNode>();
                node.currentLine = SubwayRTSNode.SubwayLineE.LineS;
                node.type = SubwayRTSNode.NodeTypeE.Station;
                node.stationID = id;
                node.transform.localPosition = new Vector3(nodes.Count * 10f, 0f, 0f);
                nodes.Add(node);
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                var links = new List<SubwayRTSNode.SubwayNodeConnection>();
                if (i > 0) links.Add(new SubwayRTSNode.SubwayNodeConnection { node = nodes[i - 1].gameObject, weight = 1f });
                if (i < nodes.Count - 1) links.Add(new SubwayRTSNode.SubwayNodeConnection { node = nodes[i + 1].gameObject, weight = 1f });
                nodes[i].connections = links.ToArray();
            }
            var player = Child(location, "PlayerBeacon").AddComponent<PlayerBeacon>();
            Child(location, "EnemyBeacon").AddComponent<EnemyBeacon>();

            var go = Child(location, "SubwayController");
            go.AddComponent<SubwayTrainFinalDialog>();
            var subway = go.AddComponent<SubwayController>();
            subway.crossing = Child(go, "Crossing");
            subway.stations = Child(go, "Stations").AddComponent<JointObj>();
            subway.planes = new List<GameObject> { Child(go, "StationPlane") };
            var tunnelMan = Child(go, "TunelMan");
            tunnelMan.AddComponent<Image>();
            subway.tunelManAnimation = tunnelMan.AddComponent<Animation>();
            subway.stationTunel = Child(go, "StationTunel").AddComponent<Image>();
            Map(subway, player);

            var tunnel = Child(location, "Tunnel").AddComponent<Animator>();
            subway.trainArrivalControllerNext = Train(location, "TrainNext", new Vector3(0f, 0f, 4f), tunnel, SubwayTrainArrivalController.TrainDirectionE.NextStation);
            subway.trainArrivalControllerPrev = Train(location, "TrainPrev", new Vector3(0f, 0f, 10f), tunnel, SubwayTrainArrivalController.TrainDirectionE.PrevStation);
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
            var map = Child(frame, "Map");
            subway.mapRect = map.AddComponent<RectTransform>();
            map.AddComponent<CanvasGroup>();
            var scroll = map.AddComponent<SubwayScrollMapToFollowPlayer>();
            scroll.mapImage = map.AddComponent<Image>();
            scroll.playerBeakon = player;

            var directions = subway.directionsControllerReq = Child(subway.gameObject, "Directions").AddComponent<SubwayDirectionsController>();
            directions.pool = Child(directions.gameObject, "Pool");
            foreach (string id in Stations)
            {
                Child(directions.pool, id).AddComponent<MeshRenderer>();
            }
            directions.directionPrev = Child(directions.gameObject, "Prev");
            directions.directionNext = Child(directions.gameObject, "Next");
            directions.currentStation = Child(directions.gameObject, "Current");
            directions.otherLineStation = Child(directions.gameObject, "OtherLine");
        }

        // A train: its animator (arrive, stand at the station, leave; the arrival's animation event moves the train on with the player),
        // the wagon with the trigger that finds who is inside, the boss's seat, the emergency brake and the damage trigger on the tracks.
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
            anim.AddBehaviour("anim_subwayIdleStation", ScriptableObject.CreateInstance<AnimationEvent>().Named("MoveTrain"));
            var behaviour = ScriptableObject.CreateInstance<SubwayTrainAnimationBehaviour>();
            foreach (string state in new[] { "anim_subwayMoveIn", "anim_subwayIdleStation", "anim_subwayMoveOut" })
            {
                anim.AddBehaviour(state, behaviour);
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
            train.trainIo = Child(wagon, "TrainIo");
            Child(wagon, "BossSeat").AddComponent<SubwayActorSpawner>().bossSpawner = true;
            train.spawnStationPoint = Child(location, name + "_StationSpawn");
            var rails = Child(go, "DamageTrigger");
            rails.AddComponent<BoxCollider>().isTrigger = true;
            rails.AddComponent<DamageTrigger>().killPlayer = true;
            var brake = Child(wagon, "EmergencyBrake");
            brake.AddComponent<Rigidbody>().isKinematic = true;
            brake.AddComponent<Interactables.Base.InteractableObject>();
            train.brake = brake.AddComponent<EmergencyBrake>();
            train.brake.contextHelp = "Emergency brake";
            train.brake.ps = new List<ParticleSystem>();
            train.brake.tunnelAnim = tunnel;
            train.brake.trainlAnim = anim;
            return train;
        }
    }
}
