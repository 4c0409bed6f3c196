using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part. Registers the scenes and prefabs the game loads by name, loads the startup scene,
    /// runs frames with a fixed time step and feeds the input of a plain script given on the command line.
    /// Usage: dotnet run --project host -- [--script FILE] [--data DIR] [--seconds N]
    /// </summary>
    public static class Program
    {
        public const string StartupScene = "Street_Menu";

        public static int Main(string[] args)
        {
            string script = null;
            string data = Path.Combine(Path.GetTempPath(), "partyhard-host");
            float seconds = 30f;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--script": script = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--seconds": seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            Application.persistentDataPath = data;
            Start();
            var run = new InputScript(script != null ? File.ReadAllLines(script) : new[] { "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) });
            run.Run();
            Console.WriteLine("[host] stopped after " + Time.frameCount + " frames" + (EngineLoop.QuitRequested ? " (the game quit)" : ""));
            return 0;
        }

        /// <summary>
        /// Registers what the game loads by name and loads the startup scene, as Unity does when the game starts.
        /// </summary>
        public static void Start()
        {
            SceneManager.LoadScene(StartupScene);
            EngineLoop.Step();
        }
    }
}
