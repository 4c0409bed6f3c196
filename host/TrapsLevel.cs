using System;
using System.Collections.Generic;
using Assets.Scripts.Interactables.Other;
using Assets.Scripts.LevelChallenges;
using Interactables.Base;
using Interactables.Base.Misc;
using Interactables.Containers;
using Interactables.Hideouts;
using Interactables.Shortcuts;
using Interactables.Traps;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode3" (LevelMeta/level03): the traps and interactables. By the entrance a tutorial poster and an electric
    // box by a leaking pipe (a guest in its area, one standing in the water); an explosive gift by a guest with a fuel barrel beyond it
    // and a guest by the barrel; a chest, a crate and a closet full of guests; a garbage bin to hide in; a shortcut through the wall
    // with its lock; a snowmobile facing a guest; a forklift to drive; a toxic barrel by a guest, a chandelier over one; a meat grinder
    // by one; a wheelchair backed to a guest, Darius's bike facing one (an optional objective counts the drive kills). The floor takes
    // the decals (fire, water).
    // An animation that shows a hidden child object (the clip turns it on when the state starts).
    public class AnimatedShow : StateMachineBehaviour
    {
        public string child;

        public AnimatedShow Of(string name)
        {
            child = name;
            return this;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.transform.Find(child).gameObject.SetActive(true);
        }
    }

    public static class TrapsLevel
    {
        public const string Name = "scn_episode3";
        const int InteractableLayer = 19, FloorLayer = 17; // the decals land on the default/ground layers (0, 17)

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => Build(Traps));
            // The rest of the project's layer table: the vehicles' layers are in the interactables' mask (20, 27), not in the exits' check.
            for (int layer = 13; layer <= 27; layer++)
            {
                LayerMask.NameToLayer(layer == 20 ? "Vehicle" : layer == 27 ? "DynamicObjects" : "Layer" + layer);
            }
            Resources.RegisterPrefab("LocationNode", () => new GameObject("LocationNode").AddComponent<LocationNode>().gameObject);
            Resources.RegisterPrefab("Items/Item_Knife", () => Loose(h => LevelPrefabs.Knife(h, Vector3.zero).gameObject));
            Resources.RegisterPrefab("Items/Item_Booze", () => Loose(h => LevelPrefabs.Booze(h, Vector3.zero).gameObject));
            Resources.RegisterPrefab("Characters/pref_Guest", () => Loose(h => LevelPrefabs.Guest(h, "pref_Guest", Vector3.zero, LevelAi.Dancer()).gameObject));
            // The level's chest loot: the booze is not given by chests here; the molotov, which the objectives' points unlock, is shown
            // from it on the result screen.
            Resources.RegisterPrefab("pref_levelChest", () =>
            {
                var chest = new GameObject("pref_levelChest").AddComponent<LevelItemChest>();
                chest.itemPrefabs = new List<GameObject> { Prefab("Items/Item_Knife"), Prefab("Items/Item_Booze"), Prefab("Items/pref_Molotov") };
                chest.disableItems = new List<GameObject> { Prefab("Items/Item_Booze") };
                return chest.gameObject;
            });
            Resources.RegisterPrefab("DamageDealers/pref_Explosion", () => Splash("pref_Explosion", DamageType.PHYSICAL, 10, 2f, true));
            Resources.RegisterPrefab("DamageDealers/pref_Flame", () => Splash("pref_Flame", DamageType.FIRE, 10, 2.5f, false));
        }

        static GameObject Prefab(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        // A prefab made by a scene helper: built under a holder, then taken out of it.
        static GameObject Loose(Func<GameObject, GameObject> build)
        {
            var go = build(new GameObject("holder"));
            go.transform.SetParent(null, false);
            return go;
        }

        // An explosion's damage: the damage of its type around it, and (the blast) setting off the explodables in reach.
        static GameObject Splash(string name, DamageType type, int damage, float radius, bool blast)
        {
            var go = new GameObject(name);
            var splash = go.AddComponent<SplashDamageDealer>();
            splash.damageConfigs = new List<SplashDamageDealer.DamageConfig> { new SplashDamageDealer.DamageConfig { damage = damage, radius = radius, damageType = type } };
            splash.affectsLayers = LayerMask.GetMask("PlayerCharacter", "Actor") | 1 << InteractableLayer;
            if (blast)
            {
                var chain = go.AddComponent<ExplodableInitiatorDamageDealerModifier>();
                chain.radius = 5f;
                chain.affectsLayers = 1 << InteractableLayer;
            }
            return go;
        }

        static void Traps(GameObject episode, GameObject locationGo)
        {
            KillEveryone(episode);
            if (LevelChallengeObjectiveController.Instance == null)
            {
                new GameObject("_LevelChallenges").AddComponent<LevelChallengeObjectiveController>();
            }
            var floor = Child(locationGo, "Floor");
            floor.layer = FloorLayer;
            floor.transform.position = new Vector3(0f, -0.51f, 0f);
            floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 20f);

            var phone = Child(locationGo.transform.Find(Location.NODES_ROOT).gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE; // where a guest runs to call the police
            phone.transform.position = new Vector3(16f, 0f, -8f);

            // The environment decals and how their elements react: electricity electrifies water, fire lights oil.
            var decals = Child(episode, "EnvDecals").AddComponent<EnvDecalsController>();
            decals.reactionsConfig = ScriptableObject.CreateInstance<ReactionsConfig>();
            decals.reactionsConfig.SeriaLizedReactList = new List<DecalReactionData> {
                new DecalReactionData(DecalFXObj.DecalE.Electricity, DecalFXObj.DecalE.Water, DecalFXObj.DecalE.ElectricWater),
                new DecalReactionData(DecalFXObj.DecalE.Fire, DecalFXObj.DecalE.Oil, DecalFXObj.DecalE.BurningOil) };

            var actors = Child(locationGo, Location.ACTORS_ROOT);
            var objects = Child(locationGo, Location.INTERACTABLE_OBJECTS_ROOT);

            var shocked = LevelPrefabs.Guest(actors, "Guest_Shock", new Vector3(-5f, 0f, 2f), LevelAi.Dancer());
            LevelPrefabs.Guest(actors, "Guest_Wet", new Vector3(-5f, 0f, -2f), LevelAi.Dancer());
            WaterElectroTrap(objects, new Vector3(-5f, 0f, 0f));
            var poster = Interactable(objects, "Tutorial_UseTrap", new Vector3(-7f, 0f, -1.5f)).AddComponent<TutorialUseTrapInteractable>();
            poster.gameObject.AddComponent<MeshRenderer>();
            poster.contextHelp = "Read";
            poster.captionText = "Use a trap on the guests";
            poster.useText = "";
            poster.border = Child(poster.gameObject, "Border");
            poster.borderAnchor = Child(poster.gameObject, "BorderAnchor");
            poster.borderAnchor.AddComponent<BoxCollider>();
            poster.locationBorders = locationGo.GetComponent<Location>().locationBorders;
            poster.targetActor = shocked;

            LevelPrefabs.Guest(actors, "Guest_Boom", new Vector3(4f, 0f, 0f), LevelAi.Dancer());
            LevelPrefabs.Guest(actors, "Guest_Burn", new Vector3(8.5f, 0f, 0f), LevelAi.Dancer());
            ExplosiveTrap(objects, new Vector3(3f, 0f, 0f));
            FuelBarrel(objects, new Vector3(7f, 0f, 0f));

            var chest = Interactable(objects, "Chest", new Vector3(-12f, 0f, 0f)).AddComponent<ItemChestInteractable>();
            chest.takeItemContextHelp = "Open";
            chest.itemPrefabs = new List<GameObject> { Prefab("Items/Item_Booze"), Prefab("Items/Item_Knife"), Prefab("Items/Item_Booze") };
            chest.dropPosition = Child(chest.gameObject, "Drop");
            chest.dropPosition.transform.localPosition = new Vector3(1f, 0f, 0f);
            chest.useDropPos = true;
            var crate = Interactable(objects, "Crate", new Vector3(-12f, 0f, 4f)).AddComponent<ItemContainerInteractable>();
            crate.takeItemContextHelp = "Search";
            crate.itemPrefabs = new List<GameObject> { Prefab("Items/Item_Booze") };
            var closet = Interactable(objects, "Closet", new Vector3(-12f, 0f, -4f)).AddComponent<ItemSpawnerInteractable>();
            closet.takeItemContextHelp = "Open";
            closet.spawnChars = new List<GameObject> { Prefab("Characters/pref_Guest") };
            closet.spawnCount = 2;
            closet.eventCooldown = 0.5f;
            closet.dropPosition = Child(closet.gameObject, "Drop");
            closet.dropPosition.transform.localPosition = new Vector3(1.5f, 0f, 0f);

            var bin = Interactable(objects, "Hideout_GarbageBin", new Vector3(-8f, 0f, -4f));
            bin.AddComponent<Animation>();
            var hideout = bin.AddComponent<HideoutInteractable>();
            hideout.contextHelp = "Hide";
            hideout.exitContextHelp = "Get out";

            Shortcut(objects, new Vector3(-6f, 0f, 6f), new Vector3(12f, 0f, 4f));
            Snowmobile(objects, new Vector3(12f, 0f, -4f));
            LevelPrefabs.Guest(actors, "Guest_Road", new Vector3(8f, 0f, -4f), LevelAi.Dancer());
            Forklift(objects, new Vector3(5f, 0f, -8f));

            LevelPrefabs.Guest(actors, "Guest_Acid", new Vector3(0f, 0f, -8.5f), LevelAi.Dancer());
            ToxicBarrel(objects, new Vector3(0f, 0f, -7f));
            LevelPrefabs.Guest(actors, "Guest_Below", new Vector3(0f, 0f, 8.5f), LevelAi.Dancer());
            Chandelier(objects, new Vector3(0f, 0f, 7f));
            LevelPrefabs.Guest(actors, "Guest_Grind", new Vector3(18f, 0f, 7.5f), LevelAi.Dancer());
            Grinder(objects, new Vector3(17f, 0f, 6f));

            Child(locationGo, "A*").AddComponent<AstarPath>(); // the graph the wheelchair updates where it stops
            LevelPrefabs.Guest(actors, "Guest_Chair", new Vector3(-4f, 0f, -8f), LevelAi.Dancer());
            Wheelchair(objects, new Vector3(-4f, 0f, -5f));
            LevelPrefabs.Guest(actors, "Guest_Bike", new Vector3(-17f, 0f, -1.5f), LevelAi.Dancer());
            Bike(objects, new Vector3(-17f, 0f, -7f));
            var runOver = ObjectivesLevel.Objective<KillDriveObjective>(episode.transform.Find("_Objectives").gameObject, "Objective_RunOver",
                "Run a guest over", ObjectiveBase.ObjectiveDoneStat.None, 0); // counts the vehicles' kills
            runOver.isOptional = true;
        }

        // A wheelchair: pushed off (Use), it rolls backward (local -z) for its drive time and hurts who its back hits, then stops there.
        static void Wheelchair(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_Wheelchair", position);
            var seat = go.GetComponent<BoxCollider>();
            seat.center = new Vector3(0f, 0.8f, 0f);
            seat.size = new Vector3(0.8f, 0.6f, 0.8f);
            go.AddComponent<Rigidbody>().mass = 80f;
            var chair = go.AddComponent<WheelchairInteractable>();
            chair.contextHelp = "Push";
            chair.driveTime = 2f;
            chair.centerMass = Child(go, "CenterMass").transform;
            var back = Child(go, "Back");
            back.transform.localPosition = new Vector3(0f, 0.8f, -0.6f);
            chair.trigger = back.AddComponent<BoxCollider>();
            chair.trigger.size = new Vector3(0.8f, 1f, 0.6f);
            for (int i = 0; i < 4; i++)
            {
                var wheel = Child(go, "Wheel" + i);
                wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.35f : 0.35f, 0.3f, i < 2 ? 0.3f : -0.3f);
                chair.wheelCols[i] = wheel.AddComponent<WheelCollider>();
                chair.wheelCols[i].radius = 0.3f;
                chair.wheelMeshes[i] = Child(wheel, "Mesh");
            }
        }

        // A motorbike only Darius rides (PickUp): it drives forward (local +z) on its two wheels, its front trigger kills who it runs
        // over and its panic source scares the guests around; the rider gets off at a free side.
        static void Bike(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Bike", position);
            var body = go.GetComponent<BoxCollider>();
            body.center = new Vector3(0f, 0.9f, 0f);
            body.size = new Vector3(0.5f, 0.6f, 1.6f);
            go.AddComponent<Rigidbody>().mass = 200f;
            go.AddComponent<Explodable>().destroyOnExplode = new List<GameObject>();
            var bike = go.AddComponent<BikeDriveInteractable>();
            bike.startDriveContext = "Ride";
            bike.stopDriveContext = "Get off";
            bike.forwardContext = "Forward";
            bike.backContext = "Back";
            bike.lightContext = "Light";
            bike.brokeContext = "It won't start";
            bike.flamable = go.AddComponent<Flamable>();
            bike.flamable.renderers = new List<MeshRenderer>();
            bike.flamable.ignoreChild = true;
            bike.centerMass = Child(go, "CenterMass").transform;
            bike.fork = Child(go, "Fork").transform;
            bike.fork.localPosition = new Vector3(0f, 0.8f, 0.6f);
            for (int i = 0; i < 2; i++)
            {
                var wheel = Child(go, "Wheel" + i); // 0 front (it steers), 1 rear
                wheel.transform.localPosition = new Vector3(0f, 0.35f, i == 0 ? 0.7f : -0.7f);
                bike.wheelCols[i] = wheel.AddComponent<WheelCollider>();
                bike.wheelCols[i].radius = 0.35f;
                bike.wheelMeshes[i] = Child(wheel, "Mesh");
            }
            bike.tireDrawer = bike.wheelMeshes[1].AddComponent<Drawer>();
            for (int i = 0; i < 3; i++)
            {
                bike.stopLight[i] = Child(go, "StopLight" + i);
            }
            bike.light = Child(go, "HeadLight");
            bike.light.AddComponent<Light>();
            var driver = Child(go, "Driver");
            driver.SetActive(false);
            bike.driverModel = new List<GameObject> { driver };
            var front = Child(go, "Front"); // the triggers are out of the layers the free side's check sees
            front.layer = 2;
            front.transform.localPosition = new Vector3(0f, 0.8f, 1.1f);
            front.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 0.6f);
            front.GetComponent<BoxCollider>().isTrigger = true;
            bike.triggerListener = front.AddComponent<TriggerListener>();
            var panic = Child(go, "Panic");
            panic.layer = 2;
            panic.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 4f);
            panic.GetComponent<BoxCollider>().isTrigger = true;
            panic.AddComponent<PanicSource>();
            foreach (float side in new[] { -1.5f, 1.5f })
            {
                var entrance = Child(go, "Entrance");
                entrance.transform.localPosition = new Vector3(side, 0f, 0f);
                bike.enterancesList.Add(entrance.transform);
            }
        }

        // A meat grinder: from the step in front of it the player pushes into it the guest at hand, who is ground (blood spurts).
        static void Grinder(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_MeatGrinder", position);
            var grinder = go.AddComponent<MeatGrinder>();
            grinder.trapContextHelp = "Push in";
            grinder.bloodCount = 5;
            grinder.bloodPos = Child(go, "BloodPos").transform;
            grinder.bloodPosFront = Child(go, "BloodPosFront").transform;
            grinder.trigger = go.GetComponent<BoxCollider>();
            var step = Child(go, "Step");
            step.transform.localPosition = new Vector3(0f, 0.5f, -1.2f);
            step.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1.2f);
            step.GetComponent<BoxCollider>().isTrigger = true;
            grinder.TriggerController = step.AddComponent<TriggerController>();
        }

        // A forklift the player gets on (PickUp) and drives: its fork at the front (local -z, where its motor drives it), four wheels, lights, a bumper trigger.
        static void Forklift(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Forklift", position);
            go.transform.rotation = Quaternion.Euler(0f, -90f, 0f); // the fork toward +x
            var body = go.GetComponent<BoxCollider>();
            body.center = new Vector3(0f, 0.9f, 1f); // the counterweight; the driver's seat in the middle is open
            body.size = new Vector3(1.4f, 1.2f, 0.8f);
            go.AddComponent<Rigidbody>().mass = 1000f;
            go.AddComponent<Explodable>().destroyOnExplode = new List<GameObject>();
            var lift = go.AddComponent<ForkliftInteractable>();
            lift.startDriveContext = "Drive";
            lift.stopDriveContext = "Get off";
            lift.useBox = "Drop the box";
            lift.forwardContext = "Forward";
            lift.backContext = "Back";
            lift.centerMass = Child(go, "CenterMass").transform;
            lift.lift = Child(go, "Lift");
            lift.lift.transform.localPosition = new Vector3(0f, 0f, -1.5f);
            lift.rayGo = Child(lift.lift, "Ray");
            var bumper = Child(go, "Bumper");
            bumper.transform.localPosition = new Vector3(0f, 0.7f, -1.9f);
            lift.trigger = bumper.AddComponent<BoxCollider>();
            lift.trigger.size = new Vector3(1.4f, 1f, 1f);
            bumper.AddComponent<ForkliftTrigger>();
            for (int i = 0; i < 4; i++)
            {
                var wheel = Child(go, "Wheel" + i); // 0, 1 rear; 2, 3 front (they steer)
                wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.6f : 0.6f, 0.4f, i < 2 ? 1f : -1f);
                lift.wheelCols[i] = wheel.AddComponent<WheelCollider>();
                lift.wheelCols[i].radius = 0.4f;
                lift.wheelMeshes[i] = Child(wheel, "Mesh");
            }
            lift.drawersTire = new[] { lift.wheelMeshes[0].AddComponent<Drawer>(), lift.wheelMeshes[1].AddComponent<Drawer>() };
            for (int i = 0; i < 3; i++)
            {
                lift.stopLight[i] = Child(go, "StopLight" + i);
            }
            lift.gabariteLight[0] = Child(go, "GabariteLight0");
            lift.gabariteLight[1] = Child(go, "GabariteLight1");
            foreach (float side in new[] { -2f, 2f })
            {
                var entrance = Child(go, "Entrance");
                entrance.transform.localPosition = new Vector3(side, 0f, 0f);
                lift.enterancesList.Add(entrance.transform);
            }
        }

        // A toxic barrel: tipped over, its "IsActive" animation spills the toxic water, whose acid dissolves the guests that get in it.
        static void ToxicBarrel(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_ToxicBarrel", position);
            go.AddComponent<Rigidbody>().isKinematic = true;
            var anim = go.AddComponent<Animator>();
            anim.AddTransition("IsActive", "Spill");
            anim.AddBehaviour("Spill", ScriptableObject.CreateInstance<AnimatedShow>().Of("ToxicWater"));
            var trap = go.AddComponent<ToxicBarrelTrapInteractable>();
            trap.contextHelp = "Tip over";
            trap.maxVictimCount = 4;
            trap.disableTime = 10f;
            trap.fumePs = Effect(go, "FumePS").GetComponent<ParticleSystem>();
            trap.toxicWater = Child(go, "ToxicWater");
            trap.toxicWater.transform.localPosition = new Vector3(0f, 0.5f, -1.5f);
            trap.trigger = trap.toxicWater.AddComponent<BoxCollider>();
            trap.trigger.size = new Vector3(2f, 1f, 2f);
            trap.toxicWater.SetActive(false);
        }

        // A chandelier on a rope: cut, its "IsActive" animation drops it, and the AnimationBreakTrigger event crushes who stands below.
        static void Chandelier(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_Chandelier", position);
            var anim = go.AddComponent<Animator>();
            anim.AddTransition("IsActive", "Fall");
            anim.AddBehaviour("Fall", ScriptableObject.CreateInstance<AnimationEvent>().Named("AnimationBreakTrigger"));
            var trap = go.AddComponent<FallTrapInteractable>();
            trap.contextHelp = "Cut the rope";
            trap.damagePs = Effect(go, "CrashPS").GetComponent<ParticleSystem>();
            var below = Child(go, "Below");
            below.transform.localPosition = new Vector3(0f, 1f, 1.5f);
            trap.trigger = below.AddComponent<BoxCollider>();
            trap.trigger.size = new Vector3(2f, 2f, 2f);
        }

        // An interactable object: a 1 m box on the interactables' layer.
        static GameObject Interactable(GameObject parent, string name, Vector3 position)
        {
            var go = Child(parent, name);
            go.transform.position = position;
            go.layer = InteractableLayer;
            go.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
            go.AddComponent<InteractableObject>();
            return go;
        }

        static GameObject Effect(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        // An electric box by a leaking pipe: it shocks the guests in its area and electrifies the water the pipe spills.
        static void WaterElectroTrap(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_ElectricBox", position);
            var trap = go.AddComponent<InstantWaterElectroTrapInteractable>();
            trap.contextHelp = "Short-circuit";
            trap.disableTime = 8f;
            trap.activePs = Effect(go, "ActivePS");
            trap.damageSparksPs = Effect(go, "SparksPS");
            trap.attackPs = Effect(go, "AttackPS").GetComponent<ParticleSystem>();
            var area = Child(go, "Trigger");
            area.transform.localPosition = new Vector3(0f, 0.5f, 2f);
            trap.trigger = area.AddComponent<BoxCollider>();
            trap.trigger.size = new Vector3(3f, 3f, 2f);
            var pipe = Child(go, "Pipe");
            pipe.transform.localPosition = new Vector3(0f, 0f, -2f);
            trap.DrawerWater = pipe.AddComponent<Drawer>();
            trap.DrawerObj = trap.DrawerWater;
            trap.DrawerObj.STAMP_SIZE = 1.5f;
        }

        // A gift that blows up when a guest comes near once it is armed: its blast kills around it and sets off the explodables in reach.
        static void ExplosiveTrap(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Trap_Gift", position);
            go.AddComponent<Rigidbody>().isKinematic = true;
            var explodable = go.AddComponent<Explodable>();
            explodable.explodeInstantly = true;
            explodable.destroyOnExplode = new List<GameObject>();
            Slot(go, Prefab("DamageDealers/pref_Explosion"));
            var trap = go.AddComponent<TriggerExplosiveTrapInteractable>();
            trap.contextHelp = "Arm";
            trap.waitTime = 20f;
            trap.radiusTriggered = 2f;
            trap.panicRadius = 1f;
            trap.damagePs = Effect(go, "FusePS").GetComponent<ParticleSystem>();
        }

        // A fuel barrel: set off, it bursts into flames that burn who stands by it and leave fire on the floor.
        static void FuelBarrel(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Barrel_Fuel", position);
            go.AddComponent<Rigidbody>().isKinematic = true;
            var explodable = go.AddComponent<Explodable>();
            explodable.destroyOnExplode = new List<GameObject>();
            var flamable = go.AddComponent<Flamable>();
            flamable.renderers = new List<MeshRenderer>();
            flamable.ignoreChild = true;
            flamable.damageDealerPrefab = Prefab("DamageDealers/pref_Flame");
        }

        static void Slot(GameObject go, GameObject damageDealer)
        {
            var slot = Child(go, "DamageSlot").AddComponent<ExplosionDamageDealerSlot>();
            slot.damageDealerPrefab = damageDealer;
        }

        // A hole through the wall: its two entrances move the player from one to the other; its lock, once set, closes it.
        static void Shortcut(GameObject parent, Vector3 a, Vector3 b)
        {
            var go = Child(parent, "Shortcut_Wall");
            var shortcut = go.AddComponent<LevelShortcut>();
            shortcut.contextHelp = "Crawl through";
            shortcut.entranceA = Interactable(go, "EntranceA", a).AddComponent<LevelShortcutEntranceInteractable>();
            shortcut.entranceB = Interactable(go, "EntranceB", b).AddComponent<LevelShortcutEntranceInteractable>();
            var padlock = Child(go, "Lock");
            padlock.transform.position = a + new Vector3(0f, 1f, 0.8f);
            padlock.layer = InteractableLayer;
            padlock.AddComponent<BoxCollider>();
            shortcut.lockable = padlock.AddComponent<Lockable>();
            var open = Child(padlock, "Open");
            open.AddComponent<MeshRenderer>();
            var locked = Child(padlock, "Locked");
            locked.AddComponent<MeshRenderer>();
            shortcut.lockable.enabledState = new[] { open };
            shortcut.lockable.lockedState = new[] { locked };
        }

        // A snowmobile that, started, drives off to its left and runs over whoever is on its way.
        static void Snowmobile(GameObject parent, Vector3 position)
        {
            var go = Interactable(parent, "Snowmobile", position);
            go.AddComponent<Rigidbody>().isKinematic = true;
            Child(go, "HeadLight").AddComponent<Light>();
            var bumper = Child(go, "Bumper");
            bumper.transform.localPosition = new Vector3(-1f, 1f, 0f);
            var trigger = bumper.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            bumper.AddComponent<InteractableChildTrigger>();
            var sled = go.AddComponent<SnowmobileInteractable>();
            sled.contextHelp = "Start";
            sled.speed = 6f;
            sled.trigger = trigger;
            sled.movePS = Effect(go, "MovePS").GetComponent<ParticleSystem>();
            sled.collisionPS = Effect(go, "CollisionPS").GetComponent<ParticleSystem>();
        }
    }
}
