using System.Collections.Generic;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Interactables;
using Interactables.Base;
using Interactables.Containers;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using Pathfinding;
using PigeonCoopToolkit.AllTheTags.Internal;
using Spine.Unity;
using UnityEngine;
using static Host.LevelScene;

namespace Host
{
    // The prefabs a level uses (missing art: the components and the child objects their fields need), registered by path.
    public static class LevelPrefabs
    {
        // The interactable objects' layer (the game's interaction mask holds layers 11, 19, 20 and 27).
        const int InteractableLayer = 19;

        public static void Register()
        {
            foreach (EpisodeController.CharacterTypeE type in new[] { EpisodeController.CharacterTypeE.Darius, EpisodeController.CharacterTypeE.Predator,
                EpisodeController.CharacterTypeE.PandaMen, EpisodeController.CharacterTypeE.PackMen })
            {
                var t = type;
                Resources.RegisterPrefab("Characters/pref_" + t, () => BuildPlayer(t));
            }
            Resources.RegisterPrefab("InventoryItemsPool", () =>
            {
                var go = new GameObject("InventoryItemsPool");
                go.AddComponent<InventoryItemsPool>().recipes = new RecipeItem[0];
                return go;
            });
            Resources.RegisterPrefab("Effects/pref_Censure", () =>
            {
                var go = new GameObject("pref_Censure");
                go.AddComponent<CensureEffect>().censureObject = Child(go, "Censure");
                return go;
            });
            Resources.RegisterPrefab("Effects/pref_Flame", () =>
            {
                var go = new GameObject("pref_Flame");
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<FlameEffect>();
                return go;
            });
        }

        public static PlayerCharacter Player(EpisodeController.CharacterTypeE type)
        {
            return Resources.Load<PlayerCharacter>("Characters/pref_" + type);
        }

        // A player character: PlayerCharacter with every part its [RequireComponent]s bring, a CharacterController, the visuals with the
        // skeleton's animator, and the inventory hooks.
        static GameObject BuildPlayer(EpisodeController.CharacterTypeE type)
        {
            var go = new GameObject("pref_" + type);
            go.tag = PlayerCharacter.TAG;
            go.layer = LayerMask.NameToLayer("PlayerCharacter");
            var controller = go.AddComponent<CharacterController>();
            controller.center = new Vector3(0f, 1f, 0f);
            go.AddComponent<PlayerCharacter>().CharacterType = type;
            go.AddComponent<PlayerCharacterAimArrow>();
            go.AddComponent<Liftable>();
            Character(go, 3f);
            var skill = Child(go, "Skill");
            Child(skill, "SkillPS").AddComponent<ParticleSystem>();
            if (type == EpisodeController.CharacterTypeE.Predator)
            {
                skill.AddComponent<PredatorBuffSkill>();
            }
            else
            {
                var dance = skill.AddComponent<ShadowDanceSkill>();
                dance.maxRadius = 4f;
            }
            var sensor = go.GetComponent<PlayerChacracterSensor>();
            sensor.interactableSensor = Child(go, "InteractableSensor").transform;
            sensor.interactableSensor.localPosition = new Vector3(0f, 1f, 0f);
            sensor.lookPoint = Child(go, "LookPoint").transform;
            sensor.lookPoint.localPosition = new Vector3(0f, 2f, 0f);
            sensor.sightRadius = 12f;
            Child(go, "HudHook (1)").transform.localPosition = new Vector3(0f, 3.5f, 0f);
            return go;
        }

        // The parts every character (player or actor) holds: visuals with the skeleton and its animator, the hud hook, the inventory hooks.
        // A party guest: Actor with the parts ActorBase requires, a CharacterController, the A* seeker, liftable, reactions, and an
        // FSM owner running the guest's behaviour.
        public static Actor Guest(GameObject parent, string name, Vector3 position, FSM behaviour)
        {
            var go = Child(parent, name);
            go.transform.position = position;
            go.tag = Actor.TAG;
            go.layer = LayerMask.NameToLayer("Actor");
            go.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
            go.AddComponent<Seeker>();
            var actor = go.AddComponent<Actor>();
            go.AddComponent<Liftable>();
            go.AddComponent<ActorReactions>();
            go.AddComponent<InteractableObject>();
            var owner = go.AddComponent<FSMOwner>();
            owner.behaviour = behaviour;
            owner.enableAction = GraphOwner.EnableAction.DoNothing; // ActorAi starts it when the level launches
            Character(go, 1f);
            go.AddTag("MALE");
            return actor;
        }

        // Items lying in the level: the component, a collider and a body to fall with.
        static T Pickup<T>(GameObject parent, string name, Vector3 position) where T : Item
        {
            var go = Child(parent, name);
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.layer = InteractableLayer;
            go.AddComponent<InteractableObject>();
            go.AddComponent<MeshRenderer>();
            var item = go.AddComponent<T>();
            item.ItemName = item.ItemCraftId = name.Substring(5).ToLowerInvariant();
            item.pickupContextHelp = "Pick up";
            return item;
        }

        public static KnifeItem Knife(GameObject parent, Vector3 position)
        {
            var knife = Pickup<KnifeItem>(parent, "Item_Knife", position);
            knife.damage = 10;
            knife.attackContextHelp = "Kill";
            return knife;
        }

        public static BoozeItem Booze(GameObject parent, Vector3 position)
        {
            var booze = Pickup<BoozeItem>(parent, "Item_Booze", position);
            booze.throwContextHelp = "Throw";
            booze.glassPs = Child(booze.gameObject, "GlassPS").AddComponent<ParticleSystem>();
            return booze;
        }

        // A street lamp to drop on whoever stands under it: its "IsActive" animation ends with the AnimationBreakTrigger event.
        public static StreetLampTrapInteractable StreetLamp(GameObject parent, Vector3 position)
        {
            var go = Child(parent, "Trap_StreetLamp");
            go.transform.position = position;
            go.layer = InteractableLayer;
            go.AddComponent<BoxCollider>();
            go.AddComponent<InteractableObject>();
            var anim = go.AddComponent<Animator>();
            anim.AddTransition("IsActive", "Break");
            anim.AddBehaviour("Break", ScriptableObject.CreateInstance<AnimationEvent>().Named("AnimationBreakTrigger"));
            var trap = go.AddComponent<StreetLampTrapInteractable>();
            trap.contextHelp = "Break lamp";
            trap.damageSparks = Child(go, "Sparks").AddComponent<ParticleSystem>();
            var trigger = Child(go, "Trigger");
            trigger.transform.localPosition = new Vector3(0f, 1f, 0f);
            trap.trigger = trigger.AddComponent<BoxCollider>();
            trap.trigger.size = new Vector3(2f, 2f, 2f);
            return trap;
        }

        // A dumpster to hide bodies in.
        public static BodyContainerInteractable BodyContainer(GameObject parent, Vector3 position)
        {
            var go = Child(parent, "BodyContainer_Dumpster");
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            go.layer = InteractableLayer;
            go.AddComponent<Animation>();
            go.AddComponent<InteractableObject>();
            var container = go.AddComponent<BodyContainerInteractable>();
            container.contextHelp = "Hide body";
            return container;
        }

        public static void Character(GameObject go, float health)
        {
            var h = go.GetComponent<CharacterHealth>();
            h.maxHealth = h.maxConciousness = health;
            var visuals = Child(go, "Visuals");
            Child(visuals, "PlayerMarker");
            var skeleton = Child(visuals, "skeleton");
            skeleton.AddComponent<Animator>();
            skeleton.AddComponent<MeshRenderer>();
            skeleton.AddComponent<SkeletonAnimator>();
            skeleton.AddComponent<SkeletonUtility>();
            Child(Child(Child(skeleton, "SkeletonUtility-Root"), "root"), "HudPosition").transform.localPosition = new Vector3(0f, 3f, 0f);
            Child(go, "SightLine").AddComponent<LineRenderer>();
            go.GetComponent<CharacterAnimations>().visuals = visuals.transform;
            var inventory = go.GetComponent<CharacterInventory>();
            inventory.inventoryRoot = Child(go, "Inventory").transform;
            inventory.dropHook = Child(go, "DropHook").transform;
        }
    }
}
