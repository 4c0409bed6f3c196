using System.Collections.Generic;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Characters.Shared.AnimatorBehaviours;
using Interactables;
using Interactables.Base;
using Interactables.Containers;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps;
using Interactables.Traps.Gas;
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
        const string BoozePrefab = "Items/pref_Booze", LighterPrefab = "Items/pref_Lighter", MolotovPrefab = "Items/pref_Molotov";

        public static void Register()
        {
            foreach (EpisodeController.CharacterTypeE type in new[] { EpisodeController.CharacterTypeE.Darius, EpisodeController.CharacterTypeE.Predator,
                EpisodeController.CharacterTypeE.PandaMen, EpisodeController.CharacterTypeE.PackMen })
            {
                var t = type;
                Resources.RegisterPrefab("Characters/pref_" + t, () => BuildPlayer(t));
            }
            Resources.RegisterPrefab(BoozePrefab, () => Booze(null, Vector3.zero).gameObject);
            Resources.RegisterPrefab(LighterPrefab, () => Lighter(null, Vector3.zero).gameObject);
            Resources.RegisterPrefab(MolotovPrefab, () => Molotov(null, Vector3.zero).gameObject);
            // The crafting recipes: booze and a lighter make a molotov.
            Resources.RegisterPrefab("InventoryItemsPool", () =>
            {
                var go = new GameObject("InventoryItemsPool");
                go.AddComponent<InventoryItemsPool>().recipes = new[]
                {
                    new RecipeItem
                    {
                        targetItemGO = Resources.Load<GameObject>(MolotovPrefab),
                        recipyComponents = new[]
                        {
                            new RecipeComponent { recipeItemGO = Resources.Load<GameObject>(BoozePrefab) },
                            new RecipeComponent { recipeItemGO = Resources.Load<GameObject>(LighterPrefab) }
                        }
                    }
                };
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
            go.AddComponent<Rigidbody>().isKinematic = true; // the vehicles hand it over (interpolation) and back
            go.AddComponent<PlayerCharacter>().CharacterType = type;
            go.AddTag("PLAYER");
            Aimer(go.AddComponent<PlayerCharacterAimArrow>());
            go.AddComponent<Liftable>();
            Character(go, 3f);
            LevelAudio.Steps(go);
            // Every character carries the knife in the first slot (it cannot be dropped).
            Knife(go.GetComponent<CharacterInventory>().inventoryRoot.gameObject, Vector3.zero).undropppable = true;
            var skill = Child(go, "Skill");
            Child(skill, "SkillPS").AddComponent<ParticleSystem>();
            if (type == EpisodeController.CharacterTypeE.Predator)
            {
                skill.AddComponent<PredatorBuffSkill>().pullerPrefab = Puller();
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
            actor.activated = true; // the designer's inspector tick: Launch activates it (AI and physics on)
            go.AddComponent<Liftable>();
            go.AddComponent<ActorReactions>();
            go.AddComponent<InteractableObject>();
            var owner = go.AddComponent<FSMOwner>();
            owner.behaviour = behaviour;
            owner.enableAction = GraphOwner.EnableAction.DoNothing; // ActorAi starts it when the level launches
            owner.blackboard.AddVariable("suspectedCharacter", typeof(CharacterBase)); // every actor's: TaskManager reads it when one dies
            Character(go, 1f);
            go.AddTag("MALE");
            return actor;
        }

        // Items lying in the level: the component, a collider and a body to fall with.
        internal static T Pickup<T>(GameObject parent, string name, Vector3 position) where T : Item
        {
            var go = parent != null ? Child(parent, name) : new GameObject(name);
            go.transform.localPosition = position;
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

        public static LighterItem Lighter(GameObject parent, Vector3 position)
        {
            var lighter = Pickup<LighterItem>(parent, "Item_Lighter", position);
            lighter.throwContextHelp = "Throw";
            lighter.useContextHelp = "Strike";
            lighter.sparksPs = Child(lighter.gameObject, "SparksPS").AddComponent<ParticleSystem>();
            lighter.DrawerObj = lighter.gameObject.AddComponent<Drawer>();
            return lighter;
        }

        public static MolotovItem Molotov(GameObject parent, Vector3 position)
        {
            var molotov = Pickup<MolotovItem>(parent, "Item_Molotov", position);
            molotov.throwContextHelp = "Throw";
            molotov.psFire = Child(molotov.gameObject, "FirePS").AddComponent<ParticleSystem>();
            molotov.drawer = molotov.gameObject.AddComponent<Drawer>();
            return molotov;
        }

        // A grenade: thrown, it goes off after its fuse and its blast kills around it.
        public static GrenadeItem Grenade(GameObject parent, Vector3 position)
        {
            var grenade = Pickup<GrenadeItem>(parent, "Item_Grenade", position);
            grenade.throwContextHelp = "Throw";
            grenade.explosionDelayMin = grenade.explosionDelayMax = 2f;
            grenade.damageDealerPrefab = Resources.Load<GameObject>("DamageDealers/pref_Explosion");
            return grenade;
        }

        // An air balloon: swung at a guest next to the player, it knocks him out without killing him.
        public static AirBalloonItem AirBalloon(GameObject parent, Vector3 position)
        {
            var balloon = Pickup<AirBalloonItem>(parent, "Item_AirBalloon", position);
            balloon.useContextHelp = "Hit";
            Child(balloon.gameObject, "Balloon").AddComponent<Animation>(); // plays anim_air_balloon_item_attack(_left)
            return balloon;
        }

        // Pills to poison the air of a vent: whoever stands in its outputs' zones is hit.
        public static MedicineItem Medicine(GameObject parent, Vector3 position)
        {
            var pills = Pickup<MedicineItem>(parent, "Item_Medicine", position);
            pills.poisonVentContextHelp = "Poison the air";
            pills.feedFlowerContextHelp = "Feed the flower";
            pills.gasEffect = new GasEffect { emissionDelay = 0.5f, emissionLength = 4f, lethalDamage = 10, color = Color.green };
            return pills;
        }

        // An air vent: its gas output poisons the zone given (world center and size).
        public static GasInputTrapInteractable Vent(GameObject parent, Vector3 position, Vector3 zoneCenter, Vector3 zoneSize)
        {
            var go = Child(parent, "Trap_AirVent");
            go.transform.position = position;
            go.layer = InteractableLayer;
            go.AddComponent<BoxCollider>();
            go.AddComponent<InteractableObject>();
            var vent = go.AddComponent<GasInputTrapInteractable>();
            vent.useContextHelp = "Air vent";
            var output = Child(go, "GasOutput");
            output.transform.position = zoneCenter;
            output.AddComponent<BoxCollider>().size = zoneSize;
            var zone = output.AddComponent<ActiveZone>();
            zone.layerMask = LayerMask.GetMask("Actor");
            var gas = output.AddComponent<GasOutput>();
            gas.activeZone = zone;
            gas.emissionPs = Child(output, "EmissionPS").AddComponent<ParticleSystem>();
            gas.areaEffectPs = Child(output, "AreaEffectPS").AddComponent<ParticleSystem>();
            vent.outputs = new List<GasOutput> { gas };
            return vent;
        }

        // The throw aimer: the arrow's parts, its segments, and the layers the aim lands on (ground) and stops at (actors, walls).
        static void Aimer(PlayerCharacterAimArrow aimer)
        {
            aimer.PlayerOwner = aimer.GetComponent<PlayerCharacter>();
            aimer.AimContainer = Child(aimer.gameObject, "AimContainer");
            aimer.AimContainer.transform.localPosition = new Vector3(0f, 1f, 0f);
            aimer.AimTarget = Child(aimer.AimContainer, "AimTarget");
            aimer.AimSuccess = Child(aimer.AimContainer, "AimSuccess");
            for (int i = 0; i < 10; i++)
            {
                aimer.ObjList.Add(Child(aimer.AimContainer, "Arrow" + i));
            }
            aimer.AimContainer.SetActive(false);
            aimer.LayersCast = LayerMask.GetMask("Ground");
            aimer.LayersCastIntersect = LayerMask.GetMask("Actor", "Environment");
            aimer.AimMat = new Material((Shader)null);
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

        // The Predator ultimate's rope puller: three ropes that catch the actors in reach.
        static PullerItemUlt Puller()
        {
            var puller = new GameObject("pref_PullerItemUlt").AddComponent<PullerItemUlt>();
            puller.LayerMaskInteract = LayerMask.GetMask("Actor");
            for (int i = 0; i < 3; i++)
            {
                var rope = Child(puller.gameObject, "Rope" + i).AddComponent<PullRopeUlt>();
                rope.LindeRenderComp = rope.gameObject.AddComponent<LineRenderer>();
                rope.LindeRenderComp.positionCount = 2;
                puller.PullRopeList.Add(rope);
            }
            return puller;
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

        // The skeleton's animator as the designer's controller holds it, in the states the game's code waits on: idle (free to act), the
        // attack and item pickup animations with their events, the "Lift" machine carrying a body, and lying dead (liftable). The
        // animations' events reach the game through its CharacterAnimatorRelay.
        static void Animate(GameObject skeleton)
        {
            skeleton.AddComponent<CharacterAnimatorRelay>();
            var anim = skeleton.AddComponent<Animator>();
            anim.defaultState = "Idle";
            anim.AddBehaviour("Idle", Allow(true, true, false));
            foreach (string attack in new[] { "Attack0", "Attack1" })
            {
                Clip(anim, attack, "OnAttackHit", 0.4f);
            }
            Clip(anim, "Pickup", "OnPickup", 0.3f);
            anim.AddBehaviour("Lift", ScriptableObject.CreateInstance<PickupAnimatorBehaviour>());
            anim.AddBehaviour("Lift", Allow(true, false, false));
            anim.AddTransition("Carrying", "Lift.lift_start", "Idle");
            anim.AddBehaviour("Lift.lift_start", ScriptableObject.CreateInstance<AnimationEvent>().Named("OnLiftStart"));
            anim.SetStateLength("Lift.lift_start", 0.3f);
            anim.AddTransition(null, "Lift.carry", "Lift.lift_start");
            anim.AddTransition("!Carrying", "Lift.lift_end", "Lift.carry");
            anim.SetStateLength("Lift.lift_end", 0.3f);
            anim.AddTransition(null, "Idle", "Lift.lift_end");
            anim.AddTransition("Fall", "Lay");
            anim.AddBehaviour("Lay", Allow(false, false, true));
            Clip(anim, "Shortcut", "OnShortcut", 0.5f);
            anim.AddTransition("Hidden", "Hidden", "Idle"); // hiding in a hideout: out of sight, free to get out
            anim.AddBehaviour("Hidden", ScriptableObject.CreateInstance<HideAnimatorBehaviour>());
            anim.AddBehaviour("Hidden", Allow(true, false, false));
            anim.AddTransition("!Hidden", "Idle", "Hidden");
        }

        // An animation played from idle on its trigger, calling its event, then back to idle.
        static void Clip(Animator anim, string state, string animationEvent, float length)
        {
            anim.AddTransition(state, state, "Idle");
            anim.AddBehaviour(state, ScriptableObject.CreateInstance<AnimationEvent>().Named(animationEvent));
            anim.SetStateLength(state, length);
            anim.AddTransition(null, "Idle", state);
        }

        static CharacterAnimatorBehaviour Allow(bool act, bool useItems, bool lifted)
        {
            var b = ScriptableObject.CreateInstance<CharacterAnimatorBehaviour>();
            b.canMove = b.canUseInteractables = act;
            b.canAttack = b.canUseItems = b.canUseSkill = useItems;
            b.canBeLifted = lifted;
            return b;
        }

        public static void Character(GameObject go, float health)
        {
            go.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            var liftable = go.GetComponent<Liftable>();
            liftable.liftContextHelp = "Lift the body";
            liftable.dropContextHelp = "Put the body down";
            var h = go.GetComponent<CharacterHealth>();
            h.maxHealth = h.maxConciousness = health;
            var visuals = Child(go, "Visuals");
            Child(visuals, "PlayerMarker");
            var skeleton = Child(visuals, "skeleton");
            Animate(skeleton);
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
