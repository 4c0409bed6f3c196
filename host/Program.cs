using System;
using System.Globalization;
using System.IO;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    // The start: does Unity's part. Registers the scenes and prefabs the game loads by name, loads the startup scene,
    // runs frames with a fixed time step and feeds the input of a plain script given on the command line.
    // Usage: dotnet run --project host -- [--script FILE] [--data DIR] [--seconds N]
    public static class Program
    {
        public const string StartupScene = "Street_Menu";

        public static int Main(string[] args)
        {
            string script = null;
            string data = null;
            float seconds = 30f;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--script": script = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            // A fresh player (no save, no settings) unless a data folder is given.
            Application.persistentDataPath = data ?? Directory.CreateTempSubdirectory("partyhard-host-").FullName;
            Start();
            var run = new InputScript(script != null ? File.ReadAllLines(script) : new[] { "wait " + seconds.ToString(CultureInfo.InvariantCulture) });
            int rc = run.Run();
            Console.WriteLine("[host] stopped after " + Time.frameCount + " frames" + (EngineLoop.QuitRequested ? " (the game quit)" : ""));
            return rc;
        }

        // Registers what the game loads by name and loads the startup scene, as Unity does when the game starts.
        public static void Start()
        {
            DefineActions();
            LevelScene.Register();
            PoliceLevel.Register();
            ObjectivesLevel.Register();
            TwitchScenes.Register();
            TrapsLevel.Register();
            BossLevel.Register();
            SubwayLevel.Register();
            FinalLevel.Register();
            SceneManager.RegisterScene(StartupScene, StreetMenu.Build);
            SceneManager.RegisterScene(StreetMenu.CutscenesScene, StreetMenu.BuildCutscenes);
            Resources.RegisterPrefab("InputController", StreetMenu.BuildInputController);
            Resources.RegisterPrefab(StreetMenu.SceneryPrefab, StreetMenu.BuildScenery);
            Resources.RegisterPrefab("UiController", UiPrefab.Build);
            SceneManager.LoadScene(StartupScene);
            EngineLoop.Step();
        }

        // The Rewired input manager's action table: the gameplay actions (ids as PlayerCharacterInput uses them) and the UI actions.
        static void DefineActions()
        {
            const InputActionType axis = InputActionType.Axis, button = InputActionType.Button;
            ReInput.Feed.DefineAction(0, "Move Horizontal", axis);
            ReInput.Feed.DefineAction(1, "Move Vertical", axis);
            ReInput.Feed.DefineAction(2, "Jump", button);
            ReInput.Feed.DefineAction(3, "Use", button);
            ReInput.Feed.DefineAction(9, "UseItem", button);
            ReInput.Feed.DefineAction(11, "PickUp", button);
            for (int i = 0; i < 4; i++)
            {
                ReInput.Feed.DefineAction(12 + i, "Item" + i, button);
            }
            ReInput.Feed.DefineAction(16, "Sprint", button);
            ReInput.Feed.DefineAction(26, "Dance", button);
            ReInput.Feed.DefineAction(27, "Xray", button);
            ReInput.Feed.DefineAction(28, "UseSkill", button);
            ReInput.Feed.DefineAction(29, "Aim", button);
            ReInput.Feed.DefineAction(30, "Aim Vertical", axis);
            ReInput.Feed.DefineAction(31, "Aim Horizontal", axis);
            ReInput.Feed.DefineAction(40, "UISubmit", button, 1);
            ReInput.Feed.DefineAction(41, "UICancel", button, 1);
            ReInput.Feed.DefineAction(42, "UIHorizontal", axis, 1);
            ReInput.Feed.DefineAction(43, "UIVertical", axis, 1);
            ReInput.Feed.DefineAction(44, "UIMenu", button, 1);
            ReInput.Feed.DefineAction(45, "UIGoBack", button, 1);
            ReInput.Feed.DefineAction(46, "UINext", button, 1);
            ReInput.Feed.DefineAction(47, "UIPrev", button, 1);
        }
    }
}
