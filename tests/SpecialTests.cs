using System.Linq;
using Rewired;
using Ui.Ingame;
using UnityEngine;
using Xunit;
using static TestGame;
using Character = EpisodeController.CharacterTypeE;

public class SpecialTests
{
    /// <summary>
    /// Read anew each time, as a level start replaces the controller.
    /// </summary>
    static EpisodeControllerCharacters Characters => EpisodeController.instance.characters;

    // Darius's shadow dance: a tap strikes nobody and keeps the charge; held, the scan grows over the dancer by the door, the
    // release strikes it dead and brings Darius back; spent, the skill refuses a new use until it is recharged.
    [Fact]
    public void ShadowDanceStrikesTheActorsItsScanReachedAndThenRecharges()
    {
        var player = StartLevel(Host.LevelScene.Name, Character.Darius);
        var skill = player.actions.skill;
        Assert.IsType<ShadowDanceSkill>(skill);
        Assert.Equal(SkillBase.State.CHARGED, skill.state);
        var dancer = Characters.GetAllActors().First(a => a.name == "Guest_Dancer");

        Press("UseSkill");
        // The tap is over once the skill is neither in use nor in progress; it must fall back to
        // CHARGED without striking anyone.
        Until(() => skill.state != SkillBase.State.IN_USE && skill.state != SkillBase.State.IN_PROGRESS, "the tap never ends");
        Assert.Equal(SkillBase.State.CHARGED, skill.state);
        Assert.False(dancer.health.IsDead());

        Vector3 start = player.transform.position;
        // Held for 0.6 s, the scan reaches the dancer by the door.
        Hold("UseSkill", 0.6f);
        Until(() => skill.state == SkillBase.State.CHARGING, "the dance does not end");
        Assert.True(dancer.health.IsDead());
        Assert.Equal(0f, skill.rechargeRate);
        // Darius ends within half a unit of where he started.
        Assert.True(Vector3.Distance(start, player.transform.position) < 0.5f);

        // A press while charging changes nothing; Recharge(1f) then makes the skill CHARGED.
        Press("UseSkill");
        Assert.Equal(SkillBase.State.CHARGING, skill.state);
        skill.Recharge(1f);
        Assert.Equal(SkillBase.State.CHARGED, skill.state);
    }

    // The Predator's ultimate: a rope puller dropped at its feet catches the actor in reach, which panics and is held by
    // the rope; after its five seconds the puller is gone and the scan wave closes; the skill is spent.
    [Fact]
    public void PredatorUltimatePullsTheActorsInReachForFiveSeconds()
    {
        var player = StartLevel(Host.LevelScene.Name, Character.Predator);
        var skill = player.actions.skill;
        Assert.IsType<PredatorBuffSkill>(skill);
        var dancer = Characters.GetAllActors().First(a => a.name == "Guest_Dancer");

        Press("UseSkill");
        // Looked up right after the press, so the puller must exist at once.
        var puller = Object.FindObjectOfType<PullerItemUlt>();
        Assert.NotNull(puller);
        Until(() => puller.BusyActorRopeList.Contains(dancer), "the rope catches nobody");
        Assert.Single(puller.BusyActorRopeList);
        // No rope holds anyone but the dancer.
        Assert.DoesNotContain(puller.PullRopeList, r => r.AttachedChar != null && r.AttachedChar != dancer);
        // It runs off in panic (free, it would be metres away in a second) but the rope holds it near the puller until the end.
        Assert.Equal("ProcessPanicTaskFsm", dancer.ai.owner.behaviour.name);
        float before = Vector3.Distance(dancer.transform.position, puller.transform.position), farthest = before;
        Until(() =>
        {
            // puller == null is Unity's destroyed-object check, so the loop ends once the puller
            // is destroyed and never reads its transform afterwards.
            if (puller == null)
            {
                return true;
            }
            farthest = Mathf.Max(farthest, Vector3.Distance(dancer.transform.position, puller.transform.position));
            return false;
        }, "the puller stays");
        // A drift of under a unit beyond the starting distance shows the rope held the dancer.
        Assert.True(farthest < before + 1f);
        Assert.Equal(0f, ((PredatorBuffSkill)skill).effect.ScanDistance);
        // Once spent, a press leaves the skill CHARGING and makes no new puller.
        Press("UseSkill");
        Assert.Equal(SkillBase.State.CHARGING, skill.state);
        Assert.Null(Object.FindObjectOfType<PullerItemUlt>());
    }

    // Local co-op from the main menu: a character for each player, two players in the level; a gamepad plugged in goes to
    // player 2 (the keyboard stays with player 1), and each player's input moves only its own character.
    [Fact]
    public void LocalCoopStartsTwoPlayersAndTheGamepadDrivesTheSecond()
    {
        Start();
        Press("UISubmit");
        Shown("MainMenuUi");
        EngineLoop.RunSeconds(0.5f);
        Press("UISubmit"); // new game
        Shown("CharacterSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Click("UiController/CharacterSelectUi/OnStartPressedButton");
        Shown("LevelSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Press("UIGoBack");
        Shown("MainMenuUi");
        EngineLoop.RunSeconds(0.5f);
        // Local co-op sets the game type to Multiplayer before the characters are picked.
        Click("UiController/MainMenuUi/localcoopbutton");
        Shown("LevelSelectUi");
        Assert.Equal(AppControllerContext.GameTypeE.Multiplayer, AppController.instance.context.CurrentGameType);
        for (int i = 0; i < 2; i++) // the character of player 1, then of player 2
        {
            Click("UiController/LevelSelectUi/OnChangeCharacterBtnButton");
            Shown("CharacterSelectUi");
            EngineLoop.RunSeconds(0.5f);
            Click("UiController/CharacterSelectUi/OnStartPressedButton");
            Shown("LevelSelectUi");
            EngineLoop.RunSeconds(0.5f);
        }
        Click("UiController/LevelSelectUi/StartSingleButton");
        Until(() => EpisodeController.present && EpisodeController.instance.initialized && !IngameUi.instance.hidden, "the level does not start");
        Assert.Equal(2, Characters.GetAllPlayers().Count);

        // The gamepad is plugged in after the level starts; it must go to player 2 and leave
        // player 1 with no joystick.
        var pad = ReInput.Feed.ConnectJoystick("Gamepad");
        var p1 = ReInput.players.GetPlayer(0).controllers;
        var p2 = ReInput.players.GetPlayer(1).controllers;
        Assert.Contains(pad, p2.Joysticks);
        Assert.Equal(0, p1.joystickCount);

        var first = Characters.GetPlayerCharacter(0);
        var second = Characters.GetPlayerCharacter(1);
        Vector3 a = first.transform.position, b = second.transform.position;
        // Input is fed to player index 1 from a joystick.
        ReInput.Feed.SetAxis(1, "Move Horizontal", 1f, ControllerType.Joystick);
        EngineLoop.RunSeconds(0.5f);
        ReInput.Feed.SetAxis(1, "Move Horizontal", 0f, ControllerType.Joystick);
        // Player 2 must move over a unit in half a second, and player 1 less than 0.1.
        Assert.True(second.transform.position.x > b.x + 1f);
        Assert.True(Vector3.Distance(a, first.transform.position) < 0.1f);
    }

    // The boss fight: the boss shows its health bar and its leg attack spawns three Dark Darius clones; a clone killed takes
    // a tenth of the boss's health (its own damage is inverted) and shortens the bar; two hits make it attack again, and the
    // attack's end calms it.
    [Fact]
    public void KillingADarkDariusCloneHurtsTheBossAndTwoHitsMakeItAttack()
    {
        StartLevel(Host.BossLevel.Name, Character.Darius);
        var boss = Characters.GetAllActors().First(a => a.name == "Boss_DarkDarius");
        var script = boss.GetComponent<BossCustomScript>();
        var clones = Object.FindObjectOfType<NpcDarkDariusController>().SpawnedDarkDariusList;
        var panel = IngameUi.instance.bossHpPanel;
        // The leg attack spawns three clones.
        Until(() => clones.Count == 3, "the boss does not attack");
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        float bar = panel._barRectInstant.sizeDelta.x;

        // A dead clone leaves the list (three to two), so clones[0] below is another clone.
        clones[0].HealthComp.ReceiveDamage(10f, DamageType.PHYSICAL);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(2, clones.Count);
        // 10 hit points less 0.99 leaves 9.01.
        Assert.InRange(boss.health.currentHealth, 8.5f, 9.5f);
        Assert.True(panel._barRectInstant.sizeDelta.x < bar);
        // One hit is not enough to make the boss attack.
        Assert.False(script.WantstoAttack);

        clones[0].HealthComp.ReceiveDamage(10f, DamageType.PHYSICAL);
        Until(() => boss.GetComponent<NodeCanvas.StateMachines.FSMOwner>().currentStateName == "LegAttack", "two hits do not make the boss attack");
        Until(() => !script.WantstoAttack, "the attack does not end");
    }

    // The boss's end: clones killed one by one between its attacks; each takes 0.99 of its 10 hit points (a tenth plus the game's
    // 0.01) and it does not regain them, so it attacks again for new clones and dies at the eleventh; its death event takes down
    // the arena's barrier and the clones' spawner.
    [Fact]
    public void TheBossDiesAtTheEleventhCloneAndItsDeathTakesDownTheBarrier()
    {
        StartLevel(Host.BossLevel.Name, Character.Darius);
        var boss = Characters.GetAllActors().First(a => a.name == "Boss_DarkDarius");
        var spawner = Object.FindObjectOfType<NpcDarkDariusController>();
        var barrier = spawner.transform.parent.Find("Barrier").gameObject;
        var owner = boss.GetComponent<NodeCanvas.StateMachines.FSMOwner>();
        var script = boss.GetComponent<BossCustomScript>();
        int kills = 0;
        // A clone is hit only while the boss stands calm, one per calm spell. Each kill takes
        // 0.99: ten leave 10 − 9.9 = 0.1, so the eleventh kills.
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // Clones already dead are passed over.
            var clone = spawner.SpawnedDarkDariusList.FirstOrDefault(c => !c.HealthComp.IsDead());
            if (clone != null && owner.currentStateName == "Stand" && !script.WantstoAttack)
            {
                clone.HealthComp.ReceiveDamage(10f, DamageType.PHYSICAL);
                kills++;
            }
            return boss.health.IsDead();
        }, 3000), "the boss does not die");
        Assert.Equal(11, kills);
        Assert.False(barrier.activeSelf);
        Assert.False(spawner.gameObject.activeSelf);
    }

    // X-ray while the button is held: the x-ray cameras switch on (Darius's grayscale, not the Predator's), and go off after
    // five seconds of use even though the button is still held.
    [Fact]
    public void XrayShowsWhileHeldForAtMostFiveSeconds()
    {
        StartLevel(Host.LevelScene.Name, Character.Darius);
        var xray = XrayScreenController.Instance;
        ReInput.Feed.SetButton(0, "Xray", true);
        EngineLoop.RunSeconds(1f);
        Assert.True(xray.XrayMaskCamera.gameObject.activeSelf);
        Assert.True(xray.XrayGreyscaleCamera.gameObject.activeSelf);
        // Darius gets the grayscale camera, not the Predator's.
        Assert.False(xray.XrayGrayscaleCameraPredator.gameObject.activeSelf);
        // After 16 s of holding, the five-second limit has long passed.
        EngineLoop.RunSeconds(15f);
        Assert.False(EpisodeController.instance.cameras.currentCamera.visibilityCameraEffect.isEnabled);
        Assert.False(xray.XrayMaskCamera.gameObject.activeSelf);
        ReInput.Feed.SetButton(0, "Xray", false);
    }
}
