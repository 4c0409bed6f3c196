using System.Collections.Generic;
using Characters.Shared.AnimatorBehaviours;
using Rewired;
using Ui.LevelSelect;
using Ui.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Ui;

namespace Host
{
    // The startup scene "Street_Menu" and the prefabs it loads: what the scene file would hold, built in code.
    public static class StreetMenu
    {
        public const string SceneryPrefab = "LevelSelect/pref_levelSelectScenery";
        public const string CutscenesScene = "scn_cutscenes";
        static bool keyboardMapped;

        // Every root is built inactive and activated at the end, so that all objects exist before the first Awake, as in a loaded scene.
        public static void Build()
        {
            var roots = new List<GameObject>();

            var camera = Root(roots, "Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            // The Rewired input manager placed in the scene (RewiredUtils.Ensure finds it; the input code looks it up by name).
            var input = (GameObject)Object.Instantiate(Resources.Load("InputController", typeof(GameObject)));
            input.name = "InputController";
            input.SetActive(false);
            roots.Add(input);

            var app = Root(roots, "_AppController");
            app.AddComponent<AppController>(); // its [RequireComponent]s bring Input, Scenes, Context, Audio and Integrations
            app.AddComponent<AppControllerMessenger>();
            app.AddComponent<AppControllerSaveGame>();
            app.AddComponent<AppControllerLevels>();
            Root(roots, "_LevelChallenges").AddComponent<Assets.Scripts.LevelChallenges.LevelChallengeObjectiveController>(); // lives on across scenes
            app.AddComponent<Assets.Scripts.TwitchControllers.TwitchController>(); // the Twitch mode's hub: its [RequireComponent]s bring the chat connection, parser and users
            Root(roots, "AchievementController").AddComponent<Assets.Scripts.Controllers.Game.AchievementController.AchievementController>(); // kept across scenes (Steam)

            var street = Root(roots, "MainMenuController");
            var menu = street.AddComponent<MainMenuController>();
            menu.levelSlider = Child(street, "LevelSlider").AddComponent<LevelSlider>();
            menu.levelSlider.sceneryRoot = Child(menu.levelSlider.gameObject, "SceneryRoot").transform;
            menu.levelSlider.padding = 10f;
            var cameraRig = Child(street, "StreetCamera");
            StreetCameraAnimator(cameraRig.AddComponent<Animator>());
            menu.streetCameraController = cameraRig.AddComponent<StreetCameraController>();

            var canvas = Root(roots, "Canvas");
            canvas.AddComponent<Canvas>();
            var logo = Child(canvas, "LogoScreenUI").AddComponent<LogoScreenUI>();
            logo.pressKeyToStart = Child(logo.gameObject, "PressKeyToStart").AddComponent<Text>();
            logo.pressKeyToStart.text = "PRESS ANY KEY";
            logo.loadingContainer = Child(logo.gameObject, "Loading").AddComponent<Text>();

            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        // The cutscene scene "scn_cutscenes" (the end credits): the camera rig flies past the credit objects, each followed by its text
        // on the canvas, with the skip prompt; a back press or the end returns to the main menu.
        public static void BuildCutscenes()
        {
            var roots = new List<GameObject>();
            var camera = Root(roots, "Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var canvas = Root(roots, "Canvas");
            canvas.AddComponent<Canvas>();
            var skip = Child(canvas, "SkipButton");
            skip.AddComponent<Text>();
            skip.AddComponent<SkipButtonCutscenes>();
            var rig = Root(roots, "CreditsRig");
            for (int i = 0; i < 3; i++)
            {
                var text = Child(canvas, "CreditsText" + i);
                text.AddComponent<CanvasGroup>();
                text.AddComponent<Text>().text = "CREDITS " + i;
                text.AddComponent<CreditsUiFollowWorldTransform>();
                Child(rig, "Credit" + i).AddComponent<CreditsSceneId>().id = i;
            }
            rig.AddComponent<TestCutsceneTween>();
            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        // The street camera's animator: "GoUp" flies from the logo to the top, where the state's behaviour shows the main menu;
        // the menus move it into the room (level select) and left (options), and back to the top.
        static void StreetCameraAnimator(Animator anim)
        {
            anim.defaultState = "Logo";
            anim.AddTransition("GoUp", "GoingUp", "Logo");
            anim.SetStateLength("GoingUp", 1.5f);
            anim.AddTransition(null, "Top", "GoingUp");
            anim.AddTransition("SkipCamera", "Top");
            anim.AddBehaviour("Top", ScriptableObject.CreateInstance<StreetCameraAnimatorBehaviour>());
            anim.AddTransition("GoInRoom", "Room");
            anim.AddTransition("StartFromRoom", "Room");
            anim.AddTransition("GoLeft", "Left");
            anim.AddTransition("GoRight", "Top");
            anim.AddTransition("GoOutRoom", "Top");
        }

        // The Rewired input manager prefab, with its default keyboard map of the gameplay actions (the data it holds, made once a process).
        public static GameObject BuildInputController()
        {
            if (!keyboardMapped)
            {
                keyboardMapped = true;
                foreach (var (action, positive, negative) in new[] { (0, "D", "A"), (1, "W", "S"), (2, "Space", null), (3, "E", null), (9, "F", null),
                    (11, "G", null), (12, "Alpha1", null), (13, "Alpha2", null), (14, "Alpha3", null), (15, "Alpha4", null), (16, "LeftShift", null),
                    (26, "Z", null), (27, "Tab", null), (28, "R", null), (29, "LeftControl", null), (30, "UpArrow", "DownArrow"), (31, "RightArrow", "LeftArrow") })
                {
                    ReInput.Feed.MapElement(ControllerType.Keyboard, "Default", action, positive, Pole.Positive, negative == null ? AxisRange.Full : AxisRange.Positive);
                    if (negative != null)
                    {
                        ReInput.Feed.MapElement(ControllerType.Keyboard, "Default", action, negative, Pole.Negative, AxisRange.Negative);
                    }
                }
            }
            var go = new GameObject("InputController");
            go.AddComponent<InputManager>();
            go.AddComponent<SaveKeyboardMappingPlayerPrefs>();
            return go;
        }

        // The level select scenery a LevelMeta points at (missing art: the component only).
        public static GameObject BuildScenery()
        {
            var go = new GameObject("pref_levelSelectScenery");
            go.AddComponent<LevelSelectScenery>();
            return go;
        }

        internal static GameObject Root(List<GameObject> roots, string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        // A child object; siblings are laid out top to bottom, so that automatic UI navigation finds them up and down.
        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(0f, -60f * (parent.transform.childCount - 1), 0f);
            return go;
        }
    }
}
