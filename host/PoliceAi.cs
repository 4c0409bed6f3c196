using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using Speed = ActorMovement.ActorMovementSpeed;

namespace Host
{
    // The police's NodeCanvas FSMs the game's tasks load by path ("AI/...TaskFsm"), built from the game's own cop tasks as the designer
    // set them, and the guests' behaviour in the police level (dance, and report a suspect they recognize).
    public static class PoliceAi
    {
        public static void Register()
        {
            Resources.Register("AI/CheckBodyTaskFsm", CheckBody);
            Resources.Register("AI/CheckTerritoryTaskFsm", () => Searching("CheckTerritoryTaskFsm"));
            Resources.Register("AI/TeleportOverwatchTaskFsm", TeleportOverwatch);
            Resources.Register("AI/CatchSuspectTaskFsm", CatchSuspect);
            Resources.Register("AI/CatchPlayerTaskFsm", CatchPlayer);
            Resources.Register("AI/AttackPlayerTaskFsm", AttackPlayer);
            Resources.Register("AI/BackupCopTaskFsm", BackupCop);
            Resources.Register("AI/BackupBodyTerritoryCopTaskFsm", BackupBodyTerritoryCop);
            Resources.Register("AI/GoBackToTransportTaskFsm", GoBackToTransport);
        }

        static BBParameter<T> Var<T>(string name)
        {
            return new BBParameter<T> { name = name };
        }

        static FSM New(string name)
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = name;
            return fsm;
        }

        // A cop's search: walk to the nearest spot no cop has checked yet, look around, and again (until the event's cooldown sends the
        // cops home). Whenever the sensor shows a suspect: recognize him and report him, to be caught.
        static FSM Searching(string name, FSM fsm = null)
        {
            fsm = fsm ?? New(name);
            var select = fsm.AddActionState("GetNearestUncheckedSpot", new GetNearestUncheckedSpot());
            var go = fsm.AddActionState("GoToSpot", new GoToPosition { targetPosition = Var<LocationNode>("targetLocationNode"), speed = Speed.WALK });
            var look = fsm.AddActionState("LookAround", new TurnCharacterAround { direction = TurnCharacterAround.ActorDirection.SWITCH });
            select.AddTransition(go, null);
            go.AddTransition(look, null);
            look.AddTransition(select, null);
            var recognize = fsm.AddActionState("RecognizeSuspect", new ProcessDiscoveredSuspect());
            var report = fsm.AddActionState("CreatePoliceReport", new CreatePoliceReport());
            fsm.AddAnyStateTransition(recognize, new SuspectInSight());
            recognize.AddTransition(report, null);
            report.AddTransition(select, null);
            return fsm;
        }

        // Run to the reported body, look at it, then search the place.
        static FSM CheckBody()
        {
            var fsm = New("CheckBodyTaskFsm");
            var go = fsm.AddActionState("GoToBody", new GoToCharacter { target = Var<CharacterBase>("deadBody"), speed = Speed.RUN, stopAtDistance = 1.5f });
            var look = fsm.AddActionState("LookAtBody",
                new TurnCharacterAround { target = Var<CharacterBase>("deadBody"), direction = TurnCharacterAround.ActorDirection.LOOKTARGET });
            go.AddTransition(look, null);
            Searching(null, fsm);
            look.AddTransition(fsm.allNodes.Find(n => n.name == "GetNearestUncheckedSpot") as FSMState, null);
            return fsm;
        }

        // Run to the spot the player was teleported to, then search from there.
        static FSM TeleportOverwatch()
        {
            var fsm = New("TeleportOverwatchTaskFsm");
            var go = fsm.AddActionState("GoToSpot", new GoToPosition { targetPosition = Var<LocationNode>("targetLocationNode"), speed = Speed.FAST_RUN });
            Searching(null, fsm);
            go.AddTransition(fsm.allNodes.Find(n => n.name == "GetNearestUncheckedSpot") as FSMState, null);
            return fsm;
        }

        // Beat the suspect unconscious (again until he is), make him liftable and mark him busted, lift him, carry him to the car's
        // body entrance: the game arrests him there (GetBackInCar).
        static FSM Catch(string name, bool taskState)
        {
            var fsm = New(name);
            var suspect = Var<CharacterBase>("suspectedCharacter");
            var attack = fsm.AddActionState("Attack", new AttackCharacter { attackTarget = suspect, untilKnocked = true });
            var bust = fsm.AddActionState("Bust", new AddTag { target = suspect, tag = "BUSTED" }, new MakeTargetLiftable { target = suspect });
            var lift = fsm.AddActionState("Lift", new PickObject { characterPick = suspect }, new AddTag { target = suspect, tag = "PICKED_BY_COP" });
            var car = fsm.AddActionState("GetBackInCar", new GetBackInCar());
            attack.AddTransition(bust, new TargetUnconscious { character = suspect });
            attack.AddTransition(attack, null);
            bust.AddTransition(lift, null);
            lift.AddTransition(car, taskState ? null : new PlayerPickedByCop());
            lift.AddTransition(lift, null);
            if (taskState)
            {
                car.AddTransition(fsm.AddActionState("Done", new PublishTaskState { state = TaskProgressState.FINISHED }), null);
            }
            return fsm;
        }

        static FSM CatchSuspect()
        {
            return Catch("CatchSuspectTaskFsm", true);
        }

        static FSM CatchPlayer()
        {
            return Catch("CatchPlayerTaskFsm", false);
        }

        // Fight the player until he is down, then the task is done.
        static FSM AttackPlayer()
        {
            var fsm = New("AttackPlayerTaskFsm");
            var attack = fsm.AddActionState("Attack",
                new AttackCharacter { attackTarget = Var<CharacterBase>("suspectedCharacter"), untilKnocked = true });
            attack.AddTransition(fsm.AddActionState("Done", new PublishTaskState { state = TaskProgressState.FINISHED }),
                new TargetUnconscious { character = Var<CharacterBase>("suspectedCharacter") });
            attack.AddTransition(attack, null);
            return fsm;
        }

        // Run after the cop who chases the player.
        static FSM BackupCop()
        {
            var fsm = New("BackupCopTaskFsm");
            fsm.AddActionState("FollowCop", new FollowCharacter { target = Var<CharacterBase>("backupCop"), infinite = true, UseCurrnetSpeed = false, speed = Speed.FAST_RUN });
            return fsm;
        }

        // Follow the cop who checks the body a while, then search the place.
        static FSM BackupBodyTerritoryCop()
        {
            var fsm = New("BackupBodyTerritoryCopTaskFsm");
            var follow = fsm.AddActionState("FollowCop", new FollowCharacter { target = Var<CharacterBase>("backupCop"), duration = 3f, UseCurrnetSpeed = false, speed = Speed.RUN });
            Searching(null, fsm);
            follow.AddTransition(fsm.allNodes.Find(n => n.name == "GetNearestUncheckedSpot") as FSMState, null);
            return fsm;
        }

        // Back to the car and into it.
        static FSM GoBackToTransport()
        {
            var fsm = New("GoBackToTransportTaskFsm");
            fsm.AddActionState("GetBackInCar", new GetBackInCar { leave = true });
            return fsm;
        }

        // A cop between tasks: searches the place.
        public static FSM CopDefault()
        {
            return Searching("CopBehaviour");
        }

        // A medic: finds the nearest reported body, bags it, carries it to the car and gets in; with no body left, gets in.
        public static FSM Medic()
        {
            var fsm = New("MedicBehaviour");
            var body = Var<CharacterBase>("currentBody");
            var find = fsm.AddActionState("GetNearestReportedBody", new GetNearestReportedBody());
            var go = fsm.AddActionState("GoToBody", new GoToCharacter { target = body, speed = Speed.RUN, stopAtDistance = 1f });
            var bag = fsm.AddActionState("PutBagOnBody", new PutBagOnBody { target = body }, new AddTag { target = body, tag = "LOCKED" });
            var lift = fsm.AddActionState("Lift", new PickObject { characterPick = body });
            var car = fsm.AddActionState("GetBackInCar", new GetBackInCar { leave = true });
            find.AddTransition(go, null);
            go.AddTransition(bag, null);
            bag.AddTransition(lift, null);
            lift.AddTransition(car, null);
            return fsm;
        }

        // A guest of the police level: dances; when he recognizes a suspect, he calls the police on him, then dances on.
        public static FSM Guest()
        {
            var fsm = LevelAi.Dancer();
            var dance = (FSMState)fsm.primeNode;
            var recognize = fsm.AddActionState("RecognizeSuspect", new ProcessDiscoveredSuspect());
            var call = fsm.AddActionState("CallPolice", new ReportBody());
            dance.AddTransition(recognize, new SuspectInSight());
            recognize.AddTransition(call, null);
            call.AddTransition(dance, null);
            return fsm;
        }
    }
}
