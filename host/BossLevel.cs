using System.Collections.Generic;
using Assets.Scripts.Levels;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode11" (LevelMeta/level11): the fight with Dark Darius's hallucination. The boss cannot be hurt
    // directly (its damage is inverted); its leg attack spawns Dark Darius clones, and every clone killed takes a tenth of its
    // health. When it dies, its death event takes down the barrier of the arena, and the level's objective (kill the boss) finishes the game.
    public static class BossLevel
    {
        public const string Name = "scn_episode11";
        const string Clone = "Characters/pref_NpcDarkDarius";

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => Build(Content));
            Resources.RegisterPrefab(Clone, BuildClone);
        }

        static void Content(GameObject episode, GameObject location)
        {
            var ground = Child(location, "Ground");
            ground.layer = LayerMask.NameToLayer("Ground");
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 40f);
            var barrier = Child(location, "Barrier");
            barrier.transform.position = new Vector3(12f, 1f, 0f);
            barrier.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 20f);

            var phone = Child(location.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a clone that finds a body runs to call the police
            phone.transform.position = new Vector3(-10f, 0f, -6f);

            var spawner = Child(location, "DarkDariusController").AddComponent<NpcDarkDariusController>();
            spawner.NpcdarkDariusSample = Resources.Load<Actor>(Clone);
            var nodes = Child(location, "DarkDariusSpawnNodes");
            for (int i = 0; i < 3; i++)
            {
                var node = Child(nodes, "SpawnNode" + i);
                node.transform.position = new Vector3(-6f + 2f * i, 0f, i == 1 ? 2f : -2f);
                spawner.SpawnNodesList.Add(node);
            }

            var wantsToAttack = new CheckBossStudio { MethodName = CheckBossStudio.ConditionsE.WantsToAttack };
            var boss = LevelPrefabs.Guest(Child(location, Location.ACTORS_ROOT), "Boss_DarkDarius", new Vector3(8f, 0f, 0f), Fight(wantsToAttack));
            boss.activated = true;
            boss.gameObject.AddTag("BOSS");
            boss.gameObject.AddTag("SPECIAL");
            var health = boss.GetComponent<CharacterHealth>();
            health.maxHealth = health.maxConciousness = 10f;
            health.InvertDamage = true;
            health.BlockRegen = true; // hurt only by its clones' deaths, and it keeps the harm
            var script = boss.gameObject.AddComponent<BossCustomScript>();
            script.BossHealthComp = health;
            boss.gameObject.AddComponent<BossDeathEvent>().ListToDisable = new List<GameObject> { barrier, spawner.gameObject };
            spawner.HallucinationBoss = boss;
            var kill = ObjectivesLevel.Objective<KillActorsWithTagObjective>(episode.transform.Find("_Objectives").gameObject, "Objective_KillTheBoss",
                "Objectives/KillTheBoss", ObjectiveBase.ObjectiveDoneStat.None, 0);
            kill.actorsTag = "BOSS";
            kill.onDone.actions.Add(new InvokeAction { TargetObject = new BBParameter<GameObject>(episode), MethodName = new BBParameter<string>("FinishGame") });

            // The studio script beside the skeleton's animator: the leg attack's events spawn the clones and, at its end, finish the attack.
            // Like the clip, the attack goes back to idle when played out, so a new attack ordered in the same frame the last one stopped
            // (its "legattack" bool off and on again) plays again.
            var skeleton = boss.GetComponent<CharacterAnimations>().visuals.Find("skeleton").gameObject;
            var studio = skeleton.AddComponent<StuioScriptObjs>();
            studio.DarkDariusController = spawner;
            studio.BossCustomScriptComp = script;
            studio.HallucinationSkelet = skeleton;
            wantsToAttack.CustomBosscript = studio;
            var anim = skeleton.GetComponent<Animator>();
            anim.defaultState = "Idle";
            anim.AddTransition("legattack", "LegAttack", "Idle");
            anim.AddTransition(null, "LegAttackEnd", "LegAttack");
            anim.AddTransition(null, "Idle", "LegAttackEnd");
            anim.AddBehaviour("LegAttack", ScriptableObject.CreateInstance<AnimationEvent>().Named("SpawnDarkDarius"));
            anim.AddBehaviour("LegAttackEnd", ScriptableObject.CreateInstance<AnimationEvent>().Named("BossFinishLegBeh"));
        }

        // The boss's FSM: shows its health bar, attacks at once, then stands and attacks again whenever it wants to.
        static FSM Fight(CheckBossStudio wantsToAttack)
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "DarkDariusBoss";
            var intro = fsm.AddActionState("ShowBossUi", new SetCharacterToBossUI { bossName = "Boss/DarkDarius" });
            var attack = fsm.AddActionState("LegAttack", new PerformAction { animationName = "legattack", minTime = 1.5f, maxTime = 1.5f });
            var idle = fsm.AddActionState("Stand", new PerformAction { action = CharacterAnimations.ActionAnimationId.DANCE, minTime = 60f, maxTime = 60f });
            intro.AddTransition(attack, null);
            attack.AddTransition(idle, null);
            idle.AddTransition(attack, wantsToAttack);
            idle.AddTransition(idle, null);
            return fsm;
        }

        // A Dark Darius clone: a guest that wanders, with no party reactions, the dark particles and the clone's script.
        static GameObject BuildClone()
        {
            var actor = LevelPrefabs.Guest(new GameObject("Holder"), "pref_NpcDarkDarius", Vector3.zero, LevelAi.PartyGuest());
            Object.DestroyImmediate(actor.GetComponent<ActorReactions>());
            actor.transform.SetParent(null);
            actor.activated = true;
            var clone = actor.gameObject.AddComponent<NpcDarkDairius>();
            clone.HealthComp = actor.GetComponent<CharacterHealth>();
            clone.ActorComp = actor;
            clone.DarkParticles = Child(actor.gameObject, "DarkParticles").AddComponent<ParticleSystem>();
            return actor.gameObject;
        }
    }
}
