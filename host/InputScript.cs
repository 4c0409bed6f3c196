using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A plain input script, one command a line ('#' starts a comment):
    ///   wait SECONDS                  run frames
    ///   key KEYCODE                   a keyboard key pressed for one frame
    ///   quit                          stop here
    /// </summary>
    public class InputScript
    {
        private readonly List<string[]> commands = new List<string[]>();

        public InputScript(IEnumerable<string> lines)
        {
            foreach (var raw in lines)
            {
                var line = raw.Split('#')[0].Trim();
                if (line.Length > 0)
                    commands.Add(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        public void Run()
        {
            foreach (var c in commands)
            {
                if (EngineLoop.QuitRequested)
                    return;
                switch (c[0])
                {
                    case "wait":
                        EngineLoop.RunSeconds(Number(c[1]));
                        break;
                    case "key":
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), c[1]);
                        Input.SetKey(key, true);
                        EngineLoop.Step();
                        Input.SetKey(key, false);
                        EngineLoop.Step();
                        break;
                    case "quit":
                        return;
                    default:
                        throw new FormatException("unknown input script command: " + string.Join(" ", c));
                }
            }
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
