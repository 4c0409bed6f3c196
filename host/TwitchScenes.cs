using System;
using System.Collections.Generic;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.TwitchScreen;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.LevelScene;

namespace Host
{
    // The Twitch mode's scenes, the prefabs its configuration (Resources/Twitch/TwitchConfiguration) names, and the Twitch screen's parts.
    public static class TwitchScenes
    {
        public const string ScreenScene = "scn_twitchEpisodeScreen";

        public static void Register()
        {
            SceneManager.RegisterScene(ScreenScene, BuildScreen);
            SceneManager.RegisterScene(TwitchController.TwitchEpisodeScene, () => Build(Party));

            // What viewers can spawn: a partygoer of their own and a bottle of booze.
            Resources.RegisterPrefab("Twitch/pref_TwitchGuest", () => Prefab(h => LevelPrefabs.Guest(h, "pref_TwitchGuest", Vector3.zero, LevelAi.PartyGuest()).gameObject));
            Resources.RegisterPrefab("Twitch/pref_TwitchBooze", () => Prefab(h => LevelPrefabs.Booze(h, Vector3.zero).gameObject));

            // The Twitch screen's list entries: a chat line, an item to vote for, an objective, a spawn marker on the map.
            Resources.RegisterPrefab("UI/TwitchChatLine", () => new GameObject("TwitchChatLine", typeof(Text)));
            Resources.RegisterPrefab("UI/TwitchItem", () =>
            {
                var go = new GameObject("TwitchItem", typeof(RectTransform));
                var select = UiPrefab.Part<Image>(go, "Select").gameObject;
                UiPrefab.Part<Image>(select, "Icon");
                foreach (string label in new[] { "TagName", "TagId", "Count" })
                {
                    UiPrefab.Part<Text>(select, label);
                }
                return go;
            });
            Resources.RegisterPrefab("UI/TwitchObjective", () =>
            {
                var go = new GameObject("TwitchObjective", typeof(RectTransform));
                UiPrefab.Part<Text>(go, "Label");
                UiPrefab.Part<Image>(go, "Background/Checkmark");
                UiPrefab.Part<Image>(go, "Background/Border");
                return go;
            });
            Resources.RegisterPrefab("UI/TwitchItemIcon", () =>
            {
                var go = new GameObject("TwitchItemIcon", typeof(Image));
                UiPrefab.Part<Text>(go, "UserName");
                return go;
            });
        }

        // The voting scene: the streamer's screen over an empty stage (the Twitch screen itself is part of the ui).
        static void BuildScreen()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        }

        // The Twitch party (scn_twitchEpisodeAlt): guests in the roles its objectives name (the dealer dancing by the door, a biker
        // wandering, ...), booze and a dumpster, a telephone, the "TwitchNodes" groups that chat commands send Twitch characters to,
        // and under _Objectives the twelve objectives in the Twitch screen's order (the king's picks keep theirs), then the way out
        // (the thirteenth, which EpisodeControllerObjectives always keeps), whose arrival finishes the game.
        static void Party(GameObject episode, GameObject location)
        {
            var actors = Child(location, Location.ACTORS_ROOT);
            LevelPrefabs.Guest(actors, "Guest_Dancer", new Vector3(-5f, 0f, 0f), LevelAi.Dancer()).gameObject.AddTag("DEALER");
            LevelPrefabs.Guest(actors, "Guest_1", new Vector3(4f, 0f, 3f), LevelAi.PartyGuest()).gameObject.AddTag("BIKER");
            foreach (var (role, x, z) in new[] { ("SORTER", 0f, -5f), ("BOUNCER", 7f, 2f), ("COP", 6f, -4f), ("PUNK", -2f, -5f), ("STRIPGIRL", 2f, 5f) })
            {
                LevelPrefabs.Guest(actors, "Guest_" + role, new Vector3(x, 0f, z), LevelAi.Dancer()).gameObject.AddTag(role);
            }
            var objects = Child(location, Location.INTERACTABLE_OBJECTS_ROOT);
            var booze = LevelPrefabs.Booze(objects, new Vector3(-2f, 0f, 2f));
            LevelPrefabs.BodyContainer(objects, new Vector3(-6f, 0f, -1.5f));
            var phone = Child(location.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a guest runs to call the police
            phone.transform.position = new Vector3(-6f, 0f, 6f);

            var root = episode.transform.Find("_Objectives").gameObject;
            foreach (var (role, title) in new[] { ("DEALER", "KillDealers"), ("BIKER", "KillBikers"), ("SORTER", "KillSorters"), ("BOUNCER", "KillBouncers"), ("COP", "KillCop") })
            {
                Objective<KillActorsWithTagObjective>(root, title).actorsTag = role;
            }
            Objective<KillActorsAll>(root, "KillThemAll").actorsTag = "MALE";
            Objective<NotDiscoveredBodies>(root, "HideBodies").actorsTag = "MALE";
            Objective<TextObjective>(root, "Combo");
            Objective<UseTargetItemObjective>(root, "GetDrunk").itemsExample = new List<Interactables.Items.Base.Item> { booze };
            Objective<UseSkillObjective>(root, "DanceWithPartygoers");
            Objective<PayTargetWithTag>(root, "BribeThePunk").tag = "PUNK";
            Objective<PayTargetWithTag>(root, "PayForTheStriptease").tag = "STRIPGIRL";
            var door = Child(location.transform.Find(Location.ACTIVE_ZONES_ROOT).gameObject, "ActiveZone_Exit");
            door.transform.position = new Vector3(9f, 0f, 0f);
            door.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 6f);
            var zone = door.AddComponent<ActiveZone>();
            zone.layerMask = 1 << LayerMask.NameToLayer("PlayerCharacter");
            var exit = Objective<PlaceToLocationObjective>(root, "Escape");
            exit.zone = zone;
            exit.onDone.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(episode), MethodName = new BBParameter<string>("FinishGame") });

            var twitchNodes = Child(location, "TwitchNodes");
            twitchNodes.tag = "TwitchNodes";
            twitchNodes.AddComponent<TwitchLocationNodeGroup>();
            foreach (var (group, x) in new[] { ("DANCEFLOOR", -4f), ("BAR", 4f) })
            {
                var g = Child(twitchNodes, group);
                g.AddComponent<LocationNodeGroup>();
                for (int i = 0; i < 2; i++)
                {
                    Child(g, "TwitchNode" + i).AddComponent<LocationNode>().transform.position = new Vector3(x, 0f, 6f + 2f * i);
                }
            }
        }

        static T Objective<T>(GameObject root, string title) where T : ObjectiveBase
        {
            return ObjectivesLevel.Objective<T>(root, "Objective_" + title, "Objectives/Twitch" + title, ObjectiveBase.ObjectiveDoneStat.None, 0);
        }

        // A prefab made by a level helper that builds under a parent: taken out of its holder.
        static GameObject Prefab(Func<GameObject, GameObject> build)
        {
            var go = build(new GameObject("holder"));
            go.transform.SetParent(null, false);
            return go;
        }

        // The Twitch screen's parts as the code finds them by path, its labels' texts (localization keys), and the start button
        // ("ExitButton", shown when voting time is up) calling StartGame.
        public static void ScreenParts(TwitchScreenUi s)
        {
            GameObject go = s.gameObject;
            UiPrefab.Part<Text>(go, "VotePanel/VoteTimer");
            UiPrefab.Part<Text>(go, "VotePanel/Vote");
            UiPrefab.Part<Slider>(go, "VotePanel/Prise/PriseBar");
            UiPrefab.Part<Text>(go, "TwitchPanel/KingUserLabel");
            UiPrefab.Part<Text>(go, "TwitchPanel/ActionPanel/ActionLabel");
            UiPrefab.Part<Text>(go, "KingPanel/Header/PlayerName");
            foreach (string panel in new[] { "KingPanel/Objectives", "ChatPanel/Chat", "ItemsPanel/PersAnchor", "ItemsPanel/ItemAnchor", "MapPanel/ItemRoot", "MapPanel/Grid" })
            {
                UiPrefab.Part<RectTransform>(go, panel);
            }
            (s.KingOfTheGameLabel = UiPrefab.Part<Text>(go, "KingOfTheGameLabel")).text = "[color1]KING OF THE PARTY[colorEnd] picks objectives: [color2]#obj 1 2 3[colorEnd]";
            (s.ExampleLabel = UiPrefab.Part<Text>(go, "ExampleLabel")).text = "Spawn: [color1]#<id> <x> <y>[colorEnd]";
            (s.ExampleAddLabel = UiPrefab.Part<Text>(go, "ExampleAddLabel")).text = "Example: [color3]#1 50 50[colorEnd]";
            var start = UiPrefab.Part<Button>(go, "ExitButton").gameObject.AddComponent<PersistentCall>();
            start.target = s;
            start.method = "StartGame";
        }
    }
}
