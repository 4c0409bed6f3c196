using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using UnityEngine;

namespace Host
{
    // The NPCs' NodeCanvas FSMs, built from the game's own tasks as the designer set them: the party guest's default behaviour,
    // and the reaction FSMs the game loads by path (Resources "AI/...TaskFsm") when a guest panics, finds a body or is sick.
    public static class LevelAi
    {
        public static void Register()
        {
            Resources.Register("AI/ProcessPanicTaskFsm", ProcessPanic);
            Resources.Register("AI/ProcessDeadBodyDiscoveryTaskFsm", ProcessDeadBodyDiscovery);
            Resources.Register("AI/ProcessSickTaskFsm", ProcessSick);
        }

        // Walk to a free location node, dance a while, and again.
        public static FSM PartyGuest()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "PartyGuest";
            var walk = fsm.AddActionState("Walk", new GoToRandomLocationNode { speed = ActorMovement.ActorMovementSpeed.WALK, minTime = 3f, maxTime = 6f });
            var dance = fsm.AddActionState("Dance", new PerformAction { action = CharacterAnimations.ActionAnimationId.DANCE, minTime = 2f, maxTime = 4f });
            walk.AddTransition(dance, null);
            dance.AddTransition(walk, null);
            return fsm;
        }

        // Dance on the spot, and again.
        public static FSM Dancer()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "Dancer";
            var dance = fsm.AddActionState("Dance", new PerformAction { action = CharacterAnimations.ActionAnimationId.DANCE, minTime = 5f, maxTime = 10f });
            dance.AddTransition(dance, null);
            return fsm;
        }

        // Run around in panic, then back to the default behaviour.
        static FSM ProcessPanic()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "ProcessPanicTaskFsm";
            var run = fsm.AddActionState("RunInPanic", new RunInPanic { minTime = 2f, maxTime = 4f });
            run.AddTransition(fsm.AddActionState("Finish", new FinishActorReactionTask()), null);
            return fsm;
        }

        // Puke a while, no longer sick, then back to the default behaviour.
        static FSM ProcessSick()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "ProcessSickTaskFsm";
            var puke = fsm.AddActionState("Puke", new PerformAction { action = CharacterAnimations.ActionAnimationId.PUKE, minTime = 3f, maxTime = 5f });
            var cured = fsm.AddActionState("RemoveSick", new RemoveTag { tag = "SICK" });
            puke.AddTransition(cured, null);
            cured.AddTransition(fsm.AddActionState("Finish", new FinishActorReactionTask()), null);
            return fsm;
        }

        // Look at the body found ("deadBody", set by the task), look for a suspect around it, call the police, panic, then back to the default behaviour.
        static FSM ProcessDeadBodyDiscovery()
        {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            fsm.name = "ProcessDeadBodyDiscoveryTaskFsm";
            var look = fsm.AddActionState("ProcessDiscoveredBody", new ProcessDiscoveredBody { body = new BBParameter<CharacterBase> { name = "deadBody" } });
            var call = fsm.AddActionState("CallPolice", new ReportBody());
            var run = fsm.AddActionState("RunInPanic", new RunInPanic { minTime = 2f, maxTime = 4f });
            look.AddTransition(call, null);
            call.AddTransition(run, null);
            run.AddTransition(fsm.AddActionState("Finish", new FinishActorReactionTask()), null);
            return fsm;
        }
    }

    // An animation event: the state's animation calls the named method on the animated object.
    public class AnimationEvent : StateMachineBehaviour
    {
        public string function;

        public AnimationEvent Named(string method)
        {
            function = method;
            return this;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SendMessage(function, SendMessageOptions.DontRequireReceiver);
        }
    }
}
