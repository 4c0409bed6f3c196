using System.Collections.Generic;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Interactables;
using Spine.Unity;
using UnityEngine;
using static Host.LevelScene;

namespace Host
{
    // The prefabs a level uses (missing art: the components and the child objects their fields need), registered by path.
    public static class LevelPrefabs
    {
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
            Character(go);
            Child(go, "HudHook (1)").transform.localPosition = new Vector3(0f, 3.5f, 0f);
            return go;
        }

        // The parts every character (player or actor) holds: visuals with the skeleton and its animator, the hud hook, the inventory hooks.
        static void Character(GameObject go)
        {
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
