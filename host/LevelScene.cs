using System.Collections.Generic;
using Interactables.Base;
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
            // The project's layer table (the game's hard-coded character mask 2560 is layers 9 and 11).
            foreach (string layer in new[] { "Environment", "Actor", "Ground", "PlayerCharacter", "StaticObjects" })
            {
                LayerMask.NameToLayer(layer);
            }
            SceneManager.RegisterScene(Name, Build);
            LevelPrefabs.Register();
        }

        // Every root is built inactive and activated at the end, so that all objects exist before the first Awake, as in a loaded scene.
        static void Build()
        {
            var roots = new List<GameObject>();

            var kick = Root(roots, "pref_Kickstarter").AddComponent<Kickstarter>();
            kick.playerCharacterPrefabDarius = LevelPrefabs.Player(EpisodeController.CharacterTypeE.Darius);
            kick.playerCharacterPrefabPredator = LevelPrefabs.Player(EpisodeController.CharacterTypeE.Predator);
            kick.playerCharacterPrefabPandaMen = LevelPrefabs.Player(EpisodeController.CharacterTypeE.PandaMen);
            kick.playerCharacterPrefabPackMen = LevelPrefabs.Player(EpisodeController.CharacterTypeE.PackMen);

            var episode = Root(roots, "_EpisodeController");
            episode.AddComponent<EpisodeController>(); // its [RequireComponent]s bring characters, objectives, locations, cameras, ...
            episode.AddComponent<EpisodeControllerDecals>();
            episode.AddComponent<EpisodeControllerMessenger>();
            var events = episode.GetComponent<EpisodeControllerEvents>();
            events.transportQueue = Child(episode, "TransportQueue").AddComponent<TransportQueue>();
            events.policeEventPrefabs = new List<GameObject>();
            events.ambulanceEventPrefabs = new List<GameObject>();
            events.helicopterEventPrefabs = new List<GameObject>();
            Child(episode, "BloodDecals").AddComponent<FastDecalsRenderer>();
            Child(episode, "_Objectives");
            var cameras = episode.GetComponent<EpisodeControllerCameras>();
            cameras.activeHandlers = new List<CameraHandler>();

            // The location: its camera, the player's entrance, the nodes the actors walk to, the actors and the interactable objects.
            var locationGo = Root(roots, "Location_Party");
            var location = locationGo.AddComponent<Location>();
            var camRig = Child(locationGo, "GameCamera");
            camRig.transform.position = new Vector3(0f, 12f, -16f);
            var cam = Child(camRig, "Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<Kino.Bokeh>();
            cam.AddComponent<PostProcessingBehaviour>();
            cam.AddComponent<XrayScreenController>();
            Xray(cam, "XrayMaskCamera").AddComponent<XrayMaskCamera>();
            Xray(cam, "XrayReplacementCamera").AddComponent<XrayReplacementCamera>();
            Xray(cam, "XrayGrayscaleCamera").AddComponent<XrayGrayscaleCamera>();
            Xray(cam, "XrayGrayscaleCameraPredator").AddComponent<XrayGrayscalePredatorCamera>();
            camRig.AddComponent<VisibilityCameraEffect>().appearCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            camRig.AddComponent<PolicePresenseCameraEffect>();
            location.locationCamera = camRig.AddComponent<GameCamera>();
            var handler = Child(locationGo, Location.CAMERA_HANDLERS_ROOT);
            cameras.defaultHandler = Child(handler, "DefaultCameraHandler").AddComponent<CameraHandler>();

            var entrances = Child(locationGo, Location.ENTRANCES_ROOT);
            var entrance = Child(entrances, "LocationEntrance_None").AddComponent<LocationEntrance>();
            entrance.transform.position = new Vector3(-8f, 0f, 0f);

            var nodes = Child(locationGo, Location.NODES_ROOT);
            Child(locationGo, Location.ACTIVE_ZONES_ROOT);
            Child(locationGo, Location.ACTORS_ROOT);
            Child(locationGo, Location.INTERACTABLE_OBJECTS_ROOT);

            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        static GameObject Xray(GameObject cam, string name)
        {
            var go = Child(cam, name);
            go.AddComponent<Camera>();
            return go;
        }

        static GameObject Root(List<GameObject> roots, string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
