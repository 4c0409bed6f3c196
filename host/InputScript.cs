using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Rewired;
using Ui.Base;
using UnityEngine;

namespace Host
{
    // A plain input script, one command a line ('#' starts a comment); player 0 (keyboard) unless said otherwise:
    //   wait SECONDS                  run frames
    //   press ACTION                  a Rewired button down for one frame, then up
    //   hold ACTION SECONDS           a Rewired button held down
    //   down ACTION | up ACTION       a Rewired button kept down from "down" until "up", while the next lines run
    //   axis ACTION VALUE SECONDS     a Rewired axis held at a value, then back to 0 ("_" for a space: Move_Horizontal)
    //   pad                           a gamepad plugged in (in co-op the game gives it to player 2)
    //   p2 COMMAND ...                press, hold, down, up or axis for player 2, from its gamepad (p2 axis Move_Horizontal 1 0.5)
    //   key KEYCODE                   a keyboard key (legacy Input) down for one frame
    //   click PATH                    a mouse click on the object found by GameObject.Find(PATH)
    //   submit                        the UI module's submit on the selected object (UISubmit)
    //   move left|right|up|down       the UI module's move from the selected object (UIHorizontal / UIVertical)
    //   expect-screen NAME            fail the run (exit code 1) unless that screen is shown within 5 seconds
    //   text PATH                     print the texts shown under the object found by GameObject.Find(PATH)
    //   chat-server | viewer NICK TEXT | type PATH TEXT | twitch-status    the Twitch stream (TwitchScript)
    //   comment-server                start the feedback server stand-in (stubs/CommentServer) on the game's address; it prints each comment it gets
    //   quit                          stop here
    public class InputScript
    {
        private readonly List<string[]> commands = new List<string[]>();

        public InputScript(IEnumerable<string> lines)
        {
            foreach (var raw in lines)
            {
                var line = Regex.Split(raw, @"(?<!\\)#")[0].Replace("\\#", "#").Trim(); // "\#": a # that is not a comment
                if (line.Length > 0)
                    commands.Add(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        // Runs the commands; 0 when all went through, 1 when an expectation failed.
        public int Run()
        {
            foreach (var line in commands)
            {
                if (EngineLoop.QuitRequested)
                    return 0;
                Console.WriteLine("[script] " + string.Join(" ", line));
                var c = line[0] == "p2" ? line.Skip(1).ToArray() : line;
                int player = line[0] == "p2" ? 1 : 0;
                var from = line[0] == "p2" ? ControllerType.Joystick : ControllerType.Keyboard;
                switch (c[0])
                {
                    case "wait":
                        EngineLoop.RunSeconds(Number(c[1]));
                        break;
                    case "press":
                        Hold(c[1], 0f, player, from);
                        break;
                    case "hold":
                        Hold(c[1], Number(c[2]), player, from);
                        break;
                    case "down":
                    case "up":
                        ReInput.Feed.SetButton(player, c[1], c[0] == "down", from);
                        EngineLoop.Step();
                        break;
                    case "axis":
                        ReInput.Feed.SetAxis(player, c[1].Replace('_', ' '), Number(c[2]), from);
                        EngineLoop.RunSeconds(Number(c[3]));
                        ReInput.Feed.SetAxis(player, c[1].Replace('_', ' '), 0f, from);
                        EngineLoop.Step();
                        if (EpisodeController.present && EpisodeController.instance.initialized)
                            Console.WriteLine("[script] player" + (player == 0 ? "" : " 2") + " at " + EpisodeController.instance.characters.GetPlayerCharacter(player).transform.position);
                        break;
                    case "pad":
                        ReInput.Feed.ConnectJoystick("Gamepad");
                        EngineLoop.Step();
                        break;
                    case "key":
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), c[1]);
                        Input.SetKey(key, true);
                        EngineLoop.Step();
                        Input.SetKey(key, false);
                        EngineLoop.Step();
                        break;
                    case "click":
                        var target = GameObject.Find(c[1]);
                        if (target == null || !UiInputModule.Click(target))
                            Console.WriteLine("[script] nothing to click at " + c[1]);
                        EngineLoop.Step();
                        break;
                    case "submit":
                        Hold("UISubmit", 0f, 0, ControllerType.Keyboard);
                        break;
                    case "move":
                        bool horizontal = c[1] == "left" || c[1] == "right";
                        float value = c[1] == "left" || c[1] == "down" ? -1f : 1f;
                        ReInput.Feed.SetAxis(0, horizontal ? "UIHorizontal" : "UIVertical", value);
                        EngineLoop.Step();
                        ReInput.Feed.SetAxis(0, horizontal ? "UIHorizontal" : "UIVertical", 0f);
                        EngineLoop.Step();
                        break;
                    case "expect-screen":
                        if (!EngineLoop.RunUntil(() => Shown(c[1]), Mathf.CeilToInt(5f / EngineLoop.FrameTime)))
                        {
                            Console.WriteLine("[script] FAILED: screen " + c[1] + " is not shown");
                            return 1;
                        }
                        break;
                    case "text":
                        foreach (var t in GameObject.Find(c[1]).GetComponentsInChildren<UnityEngine.UI.Text>())
                            if (!string.IsNullOrEmpty(t.text))
                                Console.WriteLine("[text] " + t.transform.parent.name + "/" + t.name + ": " + t.text);
                        break;
                    case "chat-server": case "viewer": case "type": case "twitch-status": TwitchScript.Run(c); break;
                    case "comment-server": Console.WriteLine("[comment] server on 127.0.0.1:" + new CommentServer.FeedbackServer().Port); break;
                    case "quit":
                        return 0;
                    default:
                        throw new FormatException("unknown input script command: " + string.Join(" ", c));
                }
            }
            return 0;
        }

        // A screen is shown when the game's screen object of that name is not hidden.
        public static bool Shown(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<BaseUi>().Any(s => s.identifier == name && !s.hidden);
        }

        private static void Hold(string action, float seconds, int player, ControllerType from)
        {
            ReInput.Feed.SetButton(player, action, true, from);
            EngineLoop.Step();
            EngineLoop.RunSeconds(seconds);
            ReInput.Feed.SetButton(player, action, false, from);
            EngineLoop.Step();
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
