using System.Collections.Generic;
using Assets.Scripts.Ui.LevelSelect;
using Interactables.Containers;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui.GameResult;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode4" (LevelMeta/level04): a party whose host dances with his guests under a street lamp. The designer's
    // objectives under _EpisodeController/_Objectives: kill the host, drop the lamp, (optional) spill the booze, then escape through the
    // back door, whose arrival finishes the game; a blocking dialog when the escape starts, and the host greeting the player.
    public static class ObjectivesLevel
    {
        public const string Name = "scn_episode4";
        public const string KillTheHost = "Objectives/KillTheHost", DropTheLamp = "Objectives/DropTheLamp",
            SpillTheBooze = "Objectives/SpillTheBooze", Escape = "Objectives/Escape";

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => Build(Party));
        }

        // The level's rows in the designer's objective bank (title, stat, points; the optional one), for a scene built with its party.
        public static void AddObjectives(LevelObjectiveBank bank, string scene = Name)
        {
            var level = new LevelObjectives { LevelName = scene };
            foreach (var (title, stat, points, optional) in new[] {
                (KillTheHost, ObjectiveBase.ObjectiveDoneStat.Corrupt, 1500, false),
                (DropTheLamp, ObjectiveBase.ObjectiveDoneStat.Drug, 1000, false),
                (SpillTheBooze, ObjectiveBase.ObjectiveDoneStat.Stealth, 500, true),
                (Escape, ObjectiveBase.ObjectiveDoneStat.None, 0, false) })
            {
                level.LevelObjs.Add(new LevelObjective(scene, title, ObjectiveBase.ObjectiveState.NOT_ACTIVE, optional, false, stat, points));
            }
            bank.LevelObjectives.Add(level);
        }

        internal static void Party(GameObject episode, GameObject location)
        {
            var actors = Child(location, Location.ACTORS_ROOT);
            var host = LevelPrefabs.Guest(actors, "Guest_Host", new Vector3(2f, 0f, -2f), LevelAi.Dancer());
            host.gameObject.AddTag("TARGET");
            for (int i = 0; i < 4; i++)
            {
                LevelPrefabs.Guest(actors, "Guest_Dancer" + i, new Vector3(1.5f + i % 2, 0f, -1.5f - i / 2), LevelAi.Dancer());
            }

            var objects = Child(location, Location.INTERACTABLE_OBJECTS_ROOT);
            var lamp = LevelPrefabs.StreetLamp(objects, new Vector3(2f, 0f, -2f));
            lamp.trigger.gameObject.layer = 2; // "Ignore Raycast": the sensor sees the lamp through its damage area
            var booze = LevelPrefabs.Booze(objects, new Vector3(-6f, 0f, 2f));
            LevelPrefabs.Knife(objects, new Vector3(-7f, 0f, 0f));
            // The level's item chest: the items this level's chests give and its objectives' points unlock.
            Child(location, "LevelItemChest").AddComponent<LevelItemChest>().itemPrefabs = new List<GameObject> {
                Resources.Load<GameObject>("Items/pref_Molotov"), Resources.Load<GameObject>("Items/pref_Booze") };

            var phone = Child(location.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a guest runs to call the police
            phone.transform.position = new Vector3(-6f, 0f, -4f);

            var door = Child(location.transform.Find(Location.ACTIVE_ZONES_ROOT).gameObject, "ActiveZone_BackDoor");
            door.transform.position = new Vector3(9f, 0f, 0f);
            door.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 6f);
            var zone = door.AddComponent<ActiveZone>();
            zone.layerMask = 1 << LayerMask.NameToLayer("PlayerCharacter");

            var dialogs = Child(episode, EpisodeControllerDialogs.DIALOGS_ROOT);
            var getOut = Child(dialogs, "Dialog_GetOut").AddComponent<Dialog>();
            getOut.blocking = true;
            var darius = ScriptableObject.CreateInstance<DialogCharacter>();
            darius.characterName = "Darius";
            getOut.variations = new List<Dialog.DialogVariation> { new Dialog.DialogVariation { entries = new List<Dialog.DialogEntry> {
                new Dialog.DialogEntry { phrase = "Dialogs/PartyIsOver", source = darius },
                new Dialog.DialogEntry { phrase = "Dialogs/BackDoor", source = darius } } } };

            var root = episode.transform.Find("_Objectives").gameObject;
            var kill = Objective<KillActorsWithTagObjective>(root, "Objective_KillTheHost", KillTheHost, ObjectiveBase.ObjectiveDoneStat.Corrupt, 1500);
            kill.actorsTag = "TARGET";
            kill.onActivated.actions.Add(new SayRandomPhrase { speaker = new BBParameter<CharacterBase>(host), phrases = new List<string> { "Phrases/WelcomeToMyParty" } });
            var trap = Objective<UseTargetTrapObjective>(root, "Objective_DropTheLamp", DropTheLamp, ObjectiveBase.ObjectiveDoneStat.Drug, 1000);
            trap.trapsExample = new List<Interactables.Traps.TrapBase> { lamp };
            var spill = Objective<UseTargetItemObjective>(root, "Objective_SpillTheBooze", SpillTheBooze, ObjectiveBase.ObjectiveDoneStat.Stealth, 500);
            spill.itemsExample = new List<Interactables.Items.Base.Item> { booze };
            spill.isOptional = true;
            var escape = Objective<PlaceToLocationObjective>(root, "Objective_Escape", Escape, ObjectiveBase.ObjectiveDoneStat.None, 0);
            escape.zone = zone;
            escape.dependsOn.Add(kill);
            escape.dependsOn.Add(trap);
            escape.onActivated.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(getOut.gameObject), MethodName = new BBParameter<string>("Play") });
            escape.onDone.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(episode), MethodName = new BBParameter<string>("FinishGame") });
        }

        // An objective as the designer's editor makes it (its activation and done action lists), with its title and stat.
        internal static T Objective<T>(GameObject root, string name, string title, ObjectiveBase.ObjectiveDoneStat stat, int points) where T : ObjectiveBase
        {
            var o = Child(root, name).AddComponent<T>();
            o.dependsOn = new List<ObjectiveBase>();
            o.contextHelp = title;
            o.DoneStat = stat;
            o.DoneStatValue = points;
            o.EditorInit();
            return o;
        }
    }

    // The result screen's show animation ends with the AnimationFinished event, which plays the result (dead, busted or success).
    public class ResultShownAnimation : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameResultUi>().AnimationFinished();
        }
    }
}
