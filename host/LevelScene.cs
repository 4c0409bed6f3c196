using System.Collections.Generic;
using Interactables.Base;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

namespace Host
{
    // The level scene "scn_episode1" (LevelMeta/level01) and the prefabs it uses: what the scene file would hold, built in code.
    public static class LevelScene
    {
        public const string Name = "scn_episode1";

        public static void Register()
        {
            // The project's layer table: the game's hard-coded masks put characters on 9 and 11 and interactables (actors too) on 11.
            foreach (string layer in new[] { "Environment", "PlayerCharacter", "Ground", "Actor", "StaticObjects" })
            {
                LayerMask.NameToLayer(layer);
            }
            SceneManager.RegisterScene(Name, () => Build(null));
            LevelPrefabs.Register();
            LevelAi.Register();
        }

        // Every root is built inactive and activated at the end, so that all objects exist before the first Awake, as in a loaded scene.
        // level: another level's content (actors, objects, events) in place of this level's party; gets _EpisodeController and the location.
        internal static void Build(System.Action<GameObject, GameObject> level)
        {
            var roots = new List<GameObject>();

            var kick = StreetMenu.Root(roots, "pref_Kickstarter").AddComponent<Kickstarter>();
            kick.playerCharacterPrefabDarius = LevelPrefabs.Player(EpisodeController.CharacterTypeE.Darius);
            kick.playerCharacterPrefabPredator = LevelPrefabs.Player(EpisodeController.CharacterTypeE.Predator);
            kick.playerCharacterPrefabPandaMen = LevelPrefabs.Player(EpisodeController.CharacterTypeE.PandaMen);
            kick.playerCharacterPrefabPackMen = LevelPrefabs.Player(EpisodeController.CharacterTypeE.PackMen);

            var episode = StreetMenu.Root(roots, "_EpisodeController");
            episode.AddComponent<EpisodeController>(); // its [RequireComponent]s bring characters, objectives, locations, cameras, ...
            episode.AddComponent<EpisodeControllerDecals>();
            episode.AddComponent<EpisodeControllerMessenger>();
            episode.AddComponent<EpisodeLog>();
            var events = episode.GetComponent<EpisodeControllerEvents>();
            events.disablePoliceEvent = true; // this level has no police raid nor ambulance: a report only marks the police as called
            events.disableAmbulanceEvent = true;
            events.transportQueue = Child(episode, "TransportQueue").AddComponent<TransportQueue>();
            events.policeEventPrefabs = new List<GameObject>();
            events.ambulanceEventPrefabs = new List<GameObject>();
            events.helicopterEventPrefabs = new List<GameObject>();
            Child(episode, "BloodDecals").AddComponent<FastDecalsRenderer>();
            Child(episode, "_Objectives");
            LevelAudio.Triggers(StreetMenu.Root(roots, "LevelAudioTriggers"));
            var cameras = episode.GetComponent<EpisodeControllerCameras>();
            cameras.activeHandlers = new List<CameraHandler>();

            // The location: its camera, the player's entrance, the nodes the actors walk to, the actors and the interactable objects.
            var locationGo = StreetMenu.Root(roots, "Location_Party");
            var location = locationGo.AddComponent<Location>();
            var camRig = Child(locationGo, "GameCamera");
            camRig.transform.position = new Vector3(0f, 12f, -16f);
            var cam = Child(camRig, "Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<Kino.Bokeh>();
            cam.AddComponent<PostProcessingBehaviour>();
            cam.AddComponent<XrayScreenController>();
            cam.AddComponent<cakeslice.OutlineEffect>();
            cam.AddComponent<ShadowDanceCameraEffect>();
            Xray(cam, "XrayMaskCamera").AddComponent<XrayMaskCamera>();
            Xray(cam, "XrayReplacementCamera").AddComponent<XrayReplacementCamera>();
            Xray(cam, "XrayGrayscaleCamera").AddComponent<XrayGrayscaleCamera>();
            Xray(cam, "XrayGrayscaleCameraPredator").AddComponent<XrayGrayscalePredatorCamera>();
            camRig.AddComponent<VisibilityCameraEffect>().appearCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            camRig.AddComponent<PolicePresenseCameraEffect>();
            location.locationCamera = camRig.AddComponent<GameCamera>();
            var handler = Child(locationGo, Location.CAMERA_HANDLERS_ROOT);
            var chase = Child(handler, "DefaultCameraHandler");
            chase.transform.rotation = Quaternion.Euler(35f, 0f, 0f);
            chase.AddComponent<PlayerChaseCameraMotor>().shift = new Vector3(0f, 12f, -16f);
            cameras.defaultHandler = chase.AddComponent<CameraHandler>();
            var borders = Child(locationGo, "LocationBorders");
            borders.transform.localScale = new Vector3(40f, 1f, 20f);
            location.locationBorders = borders.AddComponent<LocationBorders>();
            location.locationBorders.sideExtents = 20f;
            location.locationBorders.topExtents = 10f;
            location.locationBorders.bottomExtents = 20f;

            var entrances = Child(locationGo, Location.ENTRANCES_ROOT);
            var entrance = Child(entrances, "LocationEntrance_None").AddComponent<LocationEntrance>();
            entrance.transform.position = new Vector3(-8f, 0f, 0f);

            var nodes = Child(locationGo, Location.NODES_ROOT);
            for (int i = 0; i < 6; i++)
            {
                Child(nodes, "LocationNode" + i).AddComponent<LocationNode>().transform.position = new Vector3(-4f + 4f * (i % 3), 0f, i < 3 ? 3f : -3f);
            }
            Child(locationGo, Location.ACTIVE_ZONES_ROOT);

            if (level != null)
            {
                level(episode, locationGo);
            }
            else
            {
                Party(locationGo);
                KillEveryone(episode);
            }

            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        static void Party(GameObject locationGo)
        {
            // The party guests: one dancing by the door, two wandering between the nodes and dancing.
            var actors = Child(locationGo, Location.ACTORS_ROOT);
            LevelPrefabs.Guest(actors, "Guest_Dancer", new Vector3(-5f, 0f, 0f), LevelAi.Dancer());
            LevelPrefabs.Guest(actors, "Guest_1", new Vector3(4f, 0f, 3f), LevelAi.PartyGuest());
            LevelPrefabs.Guest(actors, "Guest_2", new Vector3(6f, 0f, -3f), LevelAi.PartyGuest());

            // The floor the characters walk and the throws land on.
            var ground = Child(locationGo, "Ground");
            ground.layer = LayerMask.NameToLayer("Ground");
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 40f);

            // The environment decals (a molotov's fire, ...) and the floor they are drawn on: their raycasts see layers 0 and 17 only.
            Child(locationGo, "EnvDecals").AddComponent<EnvDecalsController>();
            var decalFloor = Child(ground, "DecalFloor");
            decalFloor.layer = 17;
            decalFloor.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 40f);

            // Items of a few kinds (booze and a lighter craft a molotov; pills for the air vent), traps and a body container.
            var objects = Child(locationGo, Location.INTERACTABLE_OBJECTS_ROOT);
            LevelPrefabs.Booze(objects, new Vector3(-7f, 0f, 1f));
            LevelPrefabs.Lighter(objects, new Vector3(-1f, 0f, 2f));
            LevelPrefabs.Medicine(objects, new Vector3(0f, 0f, 1.5f));
            LevelPrefabs.Grenade(objects, new Vector3(-3f, 0f, -2f));
            LevelPrefabs.AirBalloon(objects, new Vector3(-4f, 0f, 2f));
            LevelPrefabs.Medicine(objects, new Vector3(1f, 0f, 2f));
            LevelPrefabs.Vent(objects, new Vector3(8f, 0f, 0f), new Vector3(5f, 1f, 0f), new Vector3(6f, 2f, 10f));
            LevelPrefabs.StreetLamp(objects, new Vector3(2f, 0f, -2f));
            LevelPrefabs.BodyContainer(objects, new Vector3(-6f, 0f, -1.5f));
            var phone = Child(locationGo.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a guest runs to call the police
        }

        // The objective the designer's bank names for levels 1 to 3: every guest (the guests' tag) killed; its done actions win the level.
        internal static void KillEveryone(GameObject episode)
        {
            var kill = ObjectivesLevel.Objective<KillActorsAll>(episode.transform.Find("_Objectives").gameObject, "Objective_KillEveryone",
                "Objectives/KillEveryone", ObjectiveBase.ObjectiveDoneStat.Corrupt, 1500);
            kill.actorsTag = "MALE";
            kill.onDone.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(episode), MethodName = new BBParameter<string>("FinishGame") });
        }

        static GameObject Xray(GameObject cam, string name)
        {
            var go = Child(cam, name);
            go.AddComponent<Camera>();
            return go;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }

    // Tells on standard output, as the "[UI] Showing" lines tell the screens, the episode's messages of the player's jobs.
    public class EpisodeLog : MonoBehaviour
    {
        bool subscribed;

        void Update()
        {
            if (subscribed || !EpisodeController.instance.initialized)
            {
                return;
            }
            subscribed = true; // after EpisodeController.Init, which clears the episode's messenger
            Log<GetItemMessage>("item taken");
            Log<UseItemMessage>("item used");
            Log<ItemCraftMessage>("item crafted");
            Log<ActorDeathMessage>("actor died");
            Log<BodyContainedMessage>("body hidden");
            Log<ActorRemovedFromGameMessage>("actor removed");
            Log<ActorPanicReactionMessage>("panic");
            Log<ActorSpawnedMessage>("actor spawned");
            Log<UseTrapMessage>("trap used");
            Log<UseSkillMessage>("skill used");
            Log<PoliceReportMessage>("police called");
            PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.onTagAdded += OnTag;
        }

        void OnDestroy()
        {
            PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.onTagAdded -= OnTag;
        }

        static void OnTag(GameObject go, string tag)
        {
            if (go.GetComponent<Actor>() != null)
            {
                Debug.Log("[episode] " + go.name + " tagged " + tag);
            }
        }

        static void Log<T>(string what) where T : EpisodeMessage
        {
            Messenger.episode.Subscribe<T>(m => Debug.Log("[episode] " + what + ": " + (m.Sender is Component sender ? sender.name : "-")));
        }
    }
}
