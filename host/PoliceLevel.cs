/*
 * Builds the police level in code and registers it, with the prefabs its events spawn, under the
 * names the game loads them by. Register maps each name to a factory and nothing is built until it
 * is loaded. The event factories call Resources.Load on the car, motor, cop and medic names
 * registered just above, so those registrations must be in place before an event prefab is first
 * built. Content fills in the common level scene that LevelScene's Build makes. The car, motor and
 * carpet prefabs get their animator states and hooks from code, and BuildCop turns a guest actor
 * into an emergency actor.
 */
using System.Collections.Generic;
using Assets.Scripts.Lib.Transport;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.LevelScene;

namespace Host
{
    // The level scene "scn_episode2" (LevelMeta/level02): a party watched by the police. A guest who finds a body calls them; they come by
    // car, search the place, recognize the suspect, beat him down and carry him to the car (arrest). The ambulance comes for the bodies.
    public static class PoliceLevel
    {
        public const string Name = "scn_episode2";
        const string Car = "Transport/pref_PoliceCar", Motor = "Transport/pref_AnimationTransportMotor", Cop = "Characters/pref_Cop";
        const string Ambulance = "Transport/pref_Ambulance", Medic = "Characters/pref_Medic";

        public static void Register()
        {
            // The scene is built only when it is loaded: LevelScene's Build receives Content as
            // the step that fills in this level.
            SceneManager.RegisterScene(Name, () => Build(Content));
            PoliceAi.Register();
            Resources.RegisterPrefab(Motor, BuildMotor);
            Resources.RegisterPrefab(Car, () => BuildTransport("pref_PoliceCar"));
            Resources.RegisterPrefab(Ambulance, () => BuildTransport("pref_Ambulance"));
            // Each prefab build calls PoliceAi again and so gets its own FSM. Cops get the search
            // behaviour and the tags POLICE and COP; medics get the medic behaviour and only
            // MEDIC.
            Resources.RegisterPrefab(Cop, () => BuildCop("pref_Cop", PoliceAi.CopDefault(), "POLICE", "COP"));
            Resources.RegisterPrefab(Medic, () => BuildCop("pref_Medic", PoliceAi.Medic(), "MEDIC"));
            Resources.RegisterPrefab("Events/pref_PoliceEvent", () =>
            {
                var go = new GameObject("pref_PoliceEvent");
                var police = go.AddComponent<PoliceEvent>();
                // The police event brings one police car with two cops.
                Transport(police, Car, Cop, 2);
                police.chaseCooldown = 30f;
                return go;
            });
            Resources.RegisterPrefab("Events/pref_HelicopterEvent", () =>
            {
                var go = new GameObject("pref_HelicopterEvent");
                // This helicopter event is given a police car with a single cop.
                Transport(go.AddComponent<HelicopterEvent>(), Car, Cop, 1);
                return go;
            });
            Resources.RegisterPrefab("Events/pref_CarpetEvent", () =>
            {
                var go = new GameObject("pref_CarpetEvent");
                go.AddComponent<CarpetEvent>().carpetPrefab = BuildCarpet();
                return go;
            });
            Resources.RegisterPrefab("Events/pref_TerminatorEvent", () =>
            {
                var go = new GameObject("pref_TerminatorEvent");
                // The portal prefab is an empty named object.
                go.AddComponent<TerminatorEvent>().portalPrefab = new GameObject("pref_TerminatorPortal");
                return go;
            });
            Resources.RegisterPrefab("Events/pref_AmbulanceEvent", () =>
            {
                var go = new GameObject("pref_AmbulanceEvent");
                Transport(go.AddComponent<TransportEvent>(), Ambulance, Medic, 1);
                return go;
            });
        }

        static void Transport(TransportEvent e, string transport, string actor, int count)
        {
            // Each call loads by name, so the prefabs registered in Register must exist. Each
            // spawn entry is its own Load of the same actor name, so a count of 2 gives a list of
            // two entries.
            e.transportPrefab = Resources.Load<GameObject>(transport);
            e.transportMotorPrefab = Resources.Load<GameObject>(Motor);
            e.charactersToSpawn = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                e.charactersToSpawn.Add(Resources.Load<GameObject>(actor));
            }
        }

        // This level's content in the common level scene: the events' prefabs and parking, the A* graph, the cops' check nodes and a
        // telephone, the player's knife and a cellphone calling the terminator, and two dancing guests, the witness facing the other.
        static void Content(GameObject episode, GameObject location)
        {
            KillEveryone(episode);
            var events = episode.GetComponent<EpisodeControllerEvents>();
            events.disablePoliceEvent = false;
            events.disableAmbulanceEvent = false;
            // Both emergency events are switched on here, and the ambulance's body limit is set to
            // 1.
            events.ambulanceBodyLimit = 1;
            events.policeEventPrefabs.Add(Resources.Load<GameObject>("Events/pref_PoliceEvent"));
            events.ambulanceEventPrefabs.Add(Resources.Load<GameObject>("Events/pref_AmbulanceEvent"));
            events.helicopterEventPrefabs.Add(Resources.Load<GameObject>("Events/pref_HelicopterEvent"));
            events.carpetEventPrefab = Resources.Load<GameObject>("Events/pref_CarpetEvent");
            // The carpet's path runs from x = -30 to x = 30 at height 4. randomSection holds just
            // these two points.
            events.carpetQueue = Child(episode, "CarpetQueue").AddComponent<CarpetQueue>();
            events.carpetQueue.point1 = Child(events.carpetQueue.gameObject, "Point1").transform;
            events.carpetQueue.point1.position = new Vector3(-30f, 4f, 0f);
            events.carpetQueue.point2 = Child(events.carpetQueue.gameObject, "Point2").transform;
            events.carpetQueue.point2.position = new Vector3(30f, 4f, 0f);
            events.carpetQueue.randomSection = new List<Transform> { events.carpetQueue.point1, events.carpetQueue.point2 };
            var queue = events.transportQueue;
            queue.entrance = Child(queue.gameObject, "Entrance").transform;
            queue.exit = Child(queue.gameObject, "Exit").transform;
            // Entrance and exit share one point at the right, (30, 0, -8).
            queue.entrance.position = queue.exit.position = new Vector3(30f, 0f, -8f);
            // Two parking slots on the line z = -8: 2 + 8·i puts them at x = 2 and x = 10.
            for (int i = 0; i < 2; i++)
            {
                var slot = Child(queue.gameObject, "ParkingSlot" + i).transform;
                slot.position = new Vector3(2f + 8f * i, 0f, -8f);
                queue.parkingSlots.Add(new TransportQueue.ParkingSlot { position = slot });
            }
            Child(location, "A*").AddComponent<AstarPath>();

            var nodes = location.transform.Find(Location.NODES_ROOT);
            // Passing true includes inactive nodes, so every node under the nodes root is marked
            // for cops. The telephone node is added after this loop and keeps its default
            // fraction.
            foreach (LocationNode node in nodes.GetComponentsInChildren<LocationNode>(true))
            {
                node.fraction = ActorFraction.COP;
            }
            var phone = Child(nodes.gameObject, "LocationNode_Telephone").AddComponent<LocationNode>();
            phone.nodeType = LocationNodeType.TELEPHONE;
            phone.transform.position = new Vector3(2f, 0f, -4f);

            var actors = Child(location, Location.ACTORS_ROOT);
            // The victim stands at x = -3 and the witness at x = 3. Flipping the witness's x scale
            // to -1 mirrors him toward the victim.
            LevelPrefabs.Guest(actors, "Guest_Victim", new Vector3(-3f, 0f, 0f), PoliceAi.Guest()).activated = true;
            var witness = LevelPrefabs.Guest(actors, "Guest_Witness", new Vector3(3f, 0f, 1f), PoliceAi.Guest());
            witness.activated = true;
            witness.transform.localScale = new Vector3(-1f, 1f, 1f);
            var objects = Child(location, Location.INTERACTABLE_OBJECTS_ROOT);
            LevelPrefabs.Knife(objects, new Vector3(-7f, 0f, 0f));
            var cellphone = LevelPrefabs.Pickup<Interactables.Items.CellphoneItem>(objects, "Item_Phone", new Vector3(-5f, 0f, 0.5f));
            // Picking up and using the cellphone can raise the terminator event through this list.
            cellphone.eventsList.Add(Resources.Load<GameObject>("Events/pref_TerminatorEvent"));
        }

        // The flying carpet crossing the level: on its drop animation's end (State 1, the DefaultAnim event) it lets fall a bottle of booze.
        static GameObject BuildCarpet()
        {
            var go = new GameObject("pref_Carpet");
            var anim = go.AddComponent<Animator>();
            // AddTransition takes a condition, a target state and a source state; a null condition
            // moves on when the source state ends. Here Fly goes to Drop when State==1, Drop lasts
            // 0.5 and passes to DropEnd, which fires DefaultAnim, and State==0 returns to Fly.
            anim.defaultState = "Fly";
            anim.AddTransition("State==1", "Drop", "Fly");
            anim.SetStateLength("Drop", 0.5f);
            anim.AddTransition(null, "DropEnd", "Drop");
            anim.AddBehaviour("DropEnd", ScriptableObject.CreateInstance<AnimationEvent>().Named("DefaultAnim"));
            anim.AddTransition("State==0", "Fly", "DropEnd");
            var carpet = go.AddComponent<Carpet>();
            carpet.spawnPos = Child(go, "SpawnPos").transform;
            carpet.raycastPos = Child(go, "RaycastPos").transform;
            carpet.spawnItems = new List<GameObject> { Resources.Load<GameObject>("Items/pref_Booze") };
            return go;
        }

        // A car of the emergencies: the transport's parts, a collider, a door for the actors and a trunk with a door for bodies.
        static GameObject BuildTransport(string name)
        {
            var go = new GameObject(name);
            // The 4×2×2 box makes the car solid. The kinematic rigidbody keeps physics from
            // pushing it, so the motor's animation alone moves it.
            go.AddComponent<BoxCollider>().size = new Vector3(4f, 2f, 2f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<Transport>();
            go.GetComponent<TransportMovement>().OnLeave = new List<UnityEngine.Events.UnityEvent>();
            var door = Child(go, "CharacterEntrance").AddComponent<TransportCharacterEntrance>();
            // The actors' door sits 2 behind the car's centre. The trunk at x = 2.5 lies just past
            // the box's right edge, at half-width 2.
            door.transform.localPosition = new Vector3(0f, 0f, -2f);
            var trunk = Child(go, "BodyEntrance").AddComponent<TransportCharacterEntrance>();
            trunk.transform.localPosition = new Vector3(2.5f, 0f, 0f);
            // DropBody makes this entrance the one where carried bodies and suspects are put in.
            trunk.entranceType = TransportCharacterEntrance.EntranceTypeE.DropBody;
            var anim = trunk.gameObject.AddComponent<Animation>();
            // The trunk door's open and close clips are empty, each 0.3 long, so the door takes
            // that long to move without any visible animation.
            foreach (string clip in new[] { "open", "close" })
            {
                anim.AddClip(new AnimationClip { length = 0.3f }, clip);
            }
            trunk.door = trunk.gameObject.AddComponent<TransportDoor>();
            return go;
        }

        // The animated motor bringing a transport to its parking slot: "Enter" drives in (the drive-in hook), then parks (the entered
        // hook); "Exit" drives away (the left hook).
        static GameObject BuildMotor()
        {
            var go = new GameObject("pref_AnimationTransportMotor");
            var anim = go.AddComponent<Animator>();
            // Away is the start state. Enter starts DriveIn, which lasts 1 and then passes to
            // Parked. Exit starts DriveOut, which lasts 1 and then passes to Gone. The hooks on
            // DriveIn, Parked and Gone tell the motor when the car is driving in, has parked and
            // has left.
            anim.defaultState = "Away";
            anim.AddTransition("Enter", "DriveIn", "Away");
            anim.AddBehaviour("DriveIn", Hook(TransportMotorAnimatorBehaviour.TransportMotorHookId.ON_DRIVE_IN));
            anim.SetStateLength("DriveIn", 1f);
            anim.AddTransition(null, "Parked", "DriveIn");
            anim.AddBehaviour("Parked", Hook(TransportMotorAnimatorBehaviour.TransportMotorHookId.ON_ENTERED));
            anim.AddTransition("Exit", "DriveOut", "Parked");
            anim.SetStateLength("DriveOut", 1f);
            anim.AddTransition(null, "Gone", "DriveOut");
            anim.AddBehaviour("Gone", Hook(TransportMotorAnimatorBehaviour.TransportMotorHookId.ON_LEFT));
            go.AddComponent<AnimationTransportMotor>();
            return go;
        }

        /// <summary>
        /// Each call creates a new behaviour instance, so each state has its own hook object.
        /// </summary>
        static TransportMotorAnimatorBehaviour Hook(TransportMotorAnimatorBehaviour.TransportMotorHookId id)
        {
            var hook = ScriptableObject.CreateInstance<TransportMotorAnimatorBehaviour>();
            hook.hookId = id;
            return hook;
        }

        // An actor the emergencies bring: active on spawn, with its behaviour and tags, no party reactions, and a baton that knocks out.
        static GameObject BuildCop(string name, FSM behaviour, params string[] tags)
        {
            // The guest is built under a temporary holder and then detached with SetParent(null,
            // false), so the prefab is a root object with its local transform kept.
            var actor = LevelPrefabs.Guest(new GameObject("holder"), name, Vector3.zero, behaviour);
            actor.transform.SetParent(null, false);
            actor.activated = true;
            actor.fraction = ActorFraction.COP;
            foreach (string tag in tags)
            {
                actor.gameObject.AddTag(tag);
            }
            // DestroyImmediate removes the party reactions at once rather than at the end of the
            // frame, so the actor is returned without them.
            Object.DestroyImmediate(actor.GetComponent<ActorReactions>());
            // The baton reaches 2 and deals 5 non-lethal damage per hit. This is what lets the
            // catch behaviour's attack knock a suspect unconscious.
            var baton = actor.gameObject.AddComponent<GenericMeleeActorWeapone>();
            baton.range = 2f;
            baton.nonLethalDamage = 5;
            // The Blackboard holds the variables the police FSMs name, such as suspectedCharacter,
            // backupCop and currentBody, which are looked up by name.
            actor.gameObject.AddComponent<Blackboard>();
            return actor.gameObject;
        }
    }
}
