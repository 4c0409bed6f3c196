using System.Collections.Generic;
using System.Linq;
using AlienFXManagedWrapper;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.TwitchScreen;
using Interactables.Items.Base;
using Steamworks;
using Ui.Ingame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class IntegrationTests
{
    // The streamer logs in from the Twitch menu to the local chat server; viewers' lines reach the Twitch screen under the game's
    // rules (a partygoer per viewer, one spawn vote each, coordinates 0..100, only the king picks objectives); the party starts with
    // what they voted for, and an in-game vote spawns its item.
    [Fact]
    public void TwitchViewersVoteAndSpawnInTheParty()
    {
        Start();
        AppController.instance.saveGame.saveGameSlotController.StartGameSlotId(1);
        using var chat = new TwitchChat.ChatServer(0);
        var twitch = TwitchController.Instance;
        // The controller is pointed at the port the local server reports, so no fixed port is
        // needed.
        twitch.configuration.serverPort = chat.Port;
        Press("UISubmit");
        Shown("MainMenuUi");
        Click("UiController/MainMenuUi/ShowTwitchMenuButton");
        Shown("TwitchMenuUi");
        GameObject.Find("UiController/TwitchMenuUi/Bg/NameInput").GetComponent<InputField>().text = "Streamer";
        GameObject.Find("UiController/TwitchMenuUi/Bg/OauthInput").GetComponent<InputField>().text = "oauth:0123456789";
        Click("UiController/TwitchMenuUi/StartButtonPressButton");
        Shown("TwitchScreenUi");
        Until(() => twitch.CAN_VOTE, "voting did not open");

        chat.Say("Alice", "streamer", "#1 20 30");
        chat.Say("Alice", "streamer", "#1 40 40"); // over her vote limit
        chat.Say("Bob", "streamer", "#2 170 60");  // off the map: Bob only gets his partygoer
        chat.Say("Alice", "streamer", "#obj 1 2 3");
        chat.Say("Bob", "streamer", "#obj 4 5 6"); // not the king
        chat.Say("Carol", "streamer", "#2 70 60");
        // Waits on the last line said. The checks below assume the earlier lines were handled by
        // then.
        Until(() => twitch.SpawnTargets.Any(s => s.UserName == "Carol" && s.type == TwitchSpawnValue.TwitchSpawnValueE.Item), "Carol's vote did not arrive");
        Assert.Null(GameObject.Find("UiController/TwitchScreenUi/ExitButton")); // the start button waits for the voting time
        Assert.Equal("Alice", twitch.TwitchUsersController.KingUser.Name);
        // Two entries: her own partygoer and her first vote at (20, 30). Her second vote, at (40,
        // 40), is over the limit and refused.
        Assert.Equal(2, twitch.SpawnTargets.Count(s => s.UserName == "Alice"));
        Assert.Contains(twitch.SpawnTargets, s => s.UserName == "Alice" && s.x == 20 && s.z == 30);
        Assert.Single(twitch.SpawnTargets, s => s.UserName == "Bob");
        Assert.Contains("Carol", GameObject.Find("UiController/TwitchScreenUi/ChatPanel/Chat").GetComponentsInChildren<Text>().Last().text);

        // Called directly, because the start button only appears once the voting time is over.
        TwitchScreenUi.instance.StartGame();
        Until(() => EpisodeController.present && EpisodeController.instance.initialized && !IngameUi.instance.hidden, "the Twitch party did not start");
        // Chat numbers are 1-based and stored 0-based: the king's "#obj 1 2 3" gives { 0, 1, 2 }.
        // Bob's "#obj 4 5 6" leaves no trace because he is not the king.
        Assert.Equal(new[] { 0, 1, 2 }, twitch.ObjectivesList);
        // Two actors: the partygoer every viewer gets, plus the one her "#1" vote spawned.
        Until(() => Object.FindObjectsOfType<Actor>().Count(a => a.TwitchUserID == "Alice") == 2, "Alice's partygoers are not in the party");
        var booze = Object.FindObjectsOfType<Item>().Single(i => i.TwitchUserID == "Carol");
        // The item lies within 0.01 of the world point that the coordinate converter gives for
        // (70, 60).
        Assert.True(Vector3.Distance(twitch.TwitchCoordsConverter.GetWorldPosition(70, 60), booze.transform.position) < 0.01f); // on the ground at (70, 60)

        chat.Say("Dave", "streamer", "#2");
        // After the start, a chat vote's item carries OfflineUser rather than the viewer's name.
        // This is why it is looked up under OfflineUser.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<Item>().Any(i => i.TwitchUserID == TwitchController.OfflineUser), 2000), "the chat's vote spawned nothing");
        chat.Say("Eve", "streamer", "#hello"); // chat, not a vote
        chat.Say("Eve", "streamer", "#2 ");    // a vote with a trailing space
        // Exactly 2 offline items means "#2 " spawned one more and "#hello" spawned nothing.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<Item>().Count(i => i.TwitchUserID == TwitchController.OfflineUser) == 2, 2000), "Eve's vote spawned nothing");
    }

    // A login without an OAuth key is refused by the server: Twitch stays off and the menu says so.
    [Fact]
    public void TwitchLoginWithoutOAuthFails()
    {
        Start();
        using var chat = new TwitchChat.ChatServer(0);
        TwitchController.Instance.configuration.serverPort = chat.Port;
        Press("UISubmit");
        Shown("MainMenuUi");
        Click("UiController/MainMenuUi/ShowTwitchMenuButton");
        Shown("TwitchMenuUi");
        GameObject.Find("UiController/TwitchMenuUi/Bg/NameInput").GetComponent<InputField>().text = "Streamer";
        Click("UiController/TwitchMenuUi/StartButtonPressButton");
        // A fixed wait, because TWITCH_ENABLED is already false before the login, so it cannot
        // mark the refusal.
        EngineLoop.RunSeconds(4f);
        Assert.False(TwitchController.Instance.TWITCH_ENABLED);
        Assert.Equal("FAILED TO AUTHORIZE", GameObject.Find("UiController/TwitchMenuUi/Bg/StatusLabelShadow/StatusLabel").GetComponent<Text>().text);
        Assert.True(Host.InputScript.Shown("TwitchMenuUi"));
    }

    // The player's stab in the first level plays the kill scenario on the AlienFX device: its colour, then dark and released.
    [Fact]
    public void AKillPlaysItsAlienFxScenario()
    {
        StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        lock (LightFXController.Lights) LightFXController.Lights.Clear();
        // Lights and Resets are taken before the kill, so only the kill scenario's calls are
        // compared.
        int resets = LightFXController.Resets;
        PlayerCharacter player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        ReInput(player, new Vector3(-7f, 0f, 0f));
        Press("PickUp");
        EngineLoop.RunSeconds(0.5f);
        ReInput(player, new Vector3(-5f, 0f, 0f));
        Press("UseItem");
        // A new reset marks the end of the scenario. Only then is the list snapshotted.
        Until(() => LightFXController.Resets > resets, "the kill scenario did not end");
        var lights = LightFXController.Lights.ToList();
        // Exactly two calls, both on all positions: the kill colour, then 0 (dark).
        Assert.Equal(new[] { new KeyValuePair<LFX_Position, uint>(LFX_Position.LFX_Position_All, 0xFFED1F18),
            new KeyValuePair<LFX_Position, uint>(LFX_Position.LFX_Position_All, 0u) }, lights);
    }

    // Finishing a level without calling the police unlocks ACH_NO_COPS on Steam, under the game's rules: not for PackMen,
    // not while Twitch is on.
    [Fact]
    public void NoCopsAchievementFollowsTheGamesRules()
    {
        // Three cases: PackMen without Twitch, Darius with Twitch, Darius without. Only the last
        // one unlocks.
        foreach (var (character, twitch, unlocks) in new[] { (EpisodeController.CharacterTypeE.PackMen, false, false),
            (EpisodeController.CharacterTypeE.Darius, true, false), (EpisodeController.CharacterTypeE.Darius, false, true) })
        {
            // Cleared for every case, so one case's unlock cannot pass the next one's check.
            lock (SteamUserStats.Achievements) SteamUserStats.Achievements.Clear();
            lock (SteamUserStats.Stats) SteamUserStats.Stats.Clear();
            using var chat = new TwitchChat.ChatServer(0);
            StartLevel(Host.LevelScene.Name, character, () =>
            {
                if (!twitch) return;
                TwitchController.Instance.configuration.serverPort = chat.Port;
                TwitchController.Instance.Init("streamer", "oauth:0123456789");
                Until(() => TwitchController.Instance.TWITCH_ENABLED, "no Twitch login");
            });
            Assert.True(AchievementController.Instance.IsInited());
            EpisodeController.instance.FinishGame(); // the level's end
            EngineLoop.RunSeconds(1f);
            Assert.Equal(unlocks, SteamUserStats.Achievements.Contains("ACH_NO_COPS"));
            // A missing stat reads as 0 through GetValueOrDefault.
            Assert.Equal(unlocks ? 1 : 0, SteamUserStats.Stats.GetValueOrDefault("NumNoCops"));
        }
    }

    // The player walks (Rewired move axes) until next to the point.
    static void ReInput(PlayerCharacter player, Vector3 to)
    {
        // Capped at 600 steps. The loop stops once the player is within 1.2 of the point.
        for (int i = 0; i < 600 && Vector3.Distance(player.transform.position, to) > 1.2f; i++)
        {
            Vector3 d = (to - player.transform.position).normalized;
            Rewired.ReInput.Feed.SetAxis(0, "Move Horizontal", d.x);
            Rewired.ReInput.Feed.SetAxis(0, "Move Vertical", d.z);
            EngineLoop.Step();
        }
        // The axes are zeroed, or the player would keep walking in every later step.
        Rewired.ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        Rewired.ReInput.Feed.SetAxis(0, "Move Vertical", 0f);
        EngineLoop.Step();
    }
}
