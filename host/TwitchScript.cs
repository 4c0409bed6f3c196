using System;
using System.Linq;
using Assets.Scripts.TwitchControllers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Input script commands of a Twitch stream, played against the local chat server (stubs/TwitchChat):
    //   chat-server            start the chat server on a free port of 127.0.0.1 and point the game's Twitch settings at it
    //   viewer NICK TEXT       a viewer's line in the streamer's channel ("\#" in the script for a #)
    //   type PATH TEXT         text typed into the input field found by GameObject.Find(PATH)
    //   twitch-status          print what reached the game: viewers, spawn votes, chat lines on the screen, viewers' partygoers and items in the level,
    //                          the party's objectives kept (the king's picks and the way out) with their states
    public static class TwitchScript
    {
        static TwitchChat.ChatServer server;

        public static void Run(string[] c)
        {
            string text = string.Join(" ", c.Skip(2));
            switch (c[0])
            {
                case "chat-server":
                    if (server != null)
                    {
                        server.Dispose();
                    }
                    server = new TwitchChat.ChatServer(0);
                    TwitchController.Instance.configuration.serverPort = server.Port;
                    Console.WriteLine("[chat] server on 127.0.0.1:" + server.Port);
                    break;
                case "viewer":
                    server.Say(c[1], TwitchController.Instance.TwitchIRC.channelName, text);
                    Console.WriteLine("[chat] " + c[1] + ": " + text);
                    break;
                case "type":
                    GameObject.Find(c[1]).GetComponent<InputField>().text = text;
                    break;
                case "twitch-status":
                    var twitch = TwitchController.Instance;
                    var screen = GameObject.Find("UiController/TwitchScreenUi/ChatPanel/Chat");
                    var actors = UnityEngine.Object.FindObjectsOfType<Actor>().Where(a => !string.IsNullOrEmpty(a.TwitchUserID));
                    var items = UnityEngine.Object.FindObjectsOfType<Interactables.Items.Base.Item>().Where(i => !string.IsNullOrEmpty(i.TwitchUserID));
                    Console.WriteLine("[twitch] enabled=" + twitch.TWITCH_ENABLED + " viewers=" + twitch.TwitchUsersController.GetUsersCount()
                        + " king=" + (twitch.TwitchUsersController.KingUser != null ? twitch.TwitchUsersController.KingUser.Name : "-")
                        + " spawns=[" + string.Join(", ", twitch.SpawnTargets.Select(s => s.UserName + ":" + s.subType + "@" + s.x + "," + s.z)) + "]"
                        + " objectives=[" + string.Join(",", twitch.ObjectivesList) + "]"
                        + " chat=[" + (screen == null ? "" : string.Join(" | ", screen.GetComponentsInChildren<Text>().Select(t => t.text))) + "]"
                        + " partygoers=[" + string.Join(", ", actors.Select(a => a.TwitchUserID + "@" + a.transform.position)) + "]"
                        + " items=[" + string.Join(", ", items.Select(i => i.TwitchUserID + ":" + i.name + "@" + i.transform.position)) + "]"
                        + " party objectives=[" + string.Join(", ", UnityEngine.Object.FindObjectsOfType<ObjectiveBase>().Select(o => o.name + ":" + o.GetState())) + "]");
                    break;
            }
        }
    }
}
