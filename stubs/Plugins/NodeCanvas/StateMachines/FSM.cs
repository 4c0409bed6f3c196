// Stand-in of NodeCanvas state machines: an FSM of ActionStates with condition/event transitions, built in code, run by FSMOwner.
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;

namespace NodeCanvas.StateMachines
{
    public class FSM : Graph
    {
        public List<FSMConnection> anyStateTransitions = new List<FSMConnection>();

        public FSMState currentState { get; private set; }

        public string currentStateName => currentState != null ? currentState.name : null;

        public ActionState AddActionState(string name, params ActionTask[] actions)
        {
            var state = new ActionState { name = name };
            state.actions.AddRange(actions);
            return AddNode(state);
        }

        public FSMConnection AddAnyStateTransition(FSMState to, ConditionTask condition)
        {
            var connection = new FSMConnection { targetNode = to, condition = condition };
            anyStateTransitions.Add(connection);
            return connection;
        }

        public void EnterState(FSMState state)
        {
            if (currentState != null)
            {
                currentState.Exit();
            }
            currentState = state;
            state.Enter();
        }

        protected override void OnGraphStarted()
        {
            currentState = null;
            EnterState((FSMState)primeNode);
        }

        protected override void OnGraphUpdate()
        {
            var state = currentState;
            if (TryTransitions(anyStateTransitions, true) || TryTransitions(state.transitions, false))
            {
                return;
            }
            state.Update();
            if (currentState != state || !isRunning || !state.isFinished)
            {
                return;
            }
            if (!TryTransitions(state.transitions, false) && state.transitions.Count == 0 && !state.repeatsActions)
            {
                Stop(state.status == Status.Success);
            }
        }

        bool TryTransitions(List<FSMConnection> transitions, bool anyState)
        {
            foreach (var connection in transitions)
            {
                var target = (FSMState)connection.targetNode;
                if (anyState && target == currentState)
                {
                    continue;
                }
                var pass = connection.condition == null
                    ? currentState.isFinished
                    : connection.condition.CheckCondition(agent, blackboard);
                if (pass)
                {
                    EnterState(target);
                    return true;
                }
            }
            return false;
        }

        protected override void OnGraphStopped()
        {
            if (currentState != null)
            {
                currentState.Exit();
            }
        }

        protected override void OnGraphPaused()
        {
            if (currentState != null)
            {
                currentState.Pause();
            }
        }

        protected override void OnInstantiated(Graph copy, Dictionary<Node, Node> map)
        {
            var fsm = (FSM)copy;
            fsm.anyStateTransitions = new List<FSMConnection>();
            foreach (var connection in anyStateTransitions)
            {
                fsm.anyStateTransitions.Add(connection.Copy(map));
            }
        }
    }

    public class FSMConnection : Connection
    {
        public ConditionTask condition;

        internal FSMConnection Copy(Dictionary<Node, Node> map)
        {
            return new FSMConnection
            {
                targetNode = map[targetNode],
                condition = condition != null ? (ConditionTask)condition.Clone() : null
            };
        }
    }

    public abstract class FSMState : Node
    {
        public List<FSMConnection> transitions = new List<FSMConnection>();
        public FSM fsm => (FSM)graph;
        public bool isFinished => status == Status.Success || status == Status.Failure;
        internal virtual bool repeatsActions => false;

        public FSMConnection AddTransition(FSMState to, ConditionTask condition)
        {
            var connection = new FSMConnection { targetNode = to, condition = condition };
            transitions.Add(connection);
            return connection;
        }

        public FSMConnection AddEventTransition(FSMState to, string eventName) => AddTransition(to, new CheckEvent(eventName));

        internal void Enter()
        {
            status = Status.Running;
            OnEnter();
        }

        internal void Update()
        {
            OnUpdate();
        }

        internal void Exit()
        {
            OnExit();
            status = Status.Resting;
        }

        internal void Pause()
        {
            OnPause();
        }

        protected void Finish(bool success)
        {
            status = success ? Status.Success : Status.Failure;
        }

        protected virtual void OnEnter() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnExit() { }
        protected virtual void OnPause() { }

        internal override void Relink(Dictionary<Node, Node> map)
        {
            var original = transitions;
            transitions = new List<FSMConnection>();
            foreach (var connection in original)
            {
                transitions.Add(connection.Copy(map));
            }
        }
    }

    public class ActionState : FSMState
    {
        public List<ActionTask> actions = new List<ActionTask>();
        public bool runInParallel;
        public bool repeatStateActions;

        int next;
        int entries;
        bool failed;
        HashSet<ActionTask> finished = new HashSet<ActionTask>();
        HashSet<ActionTask> started = new HashSet<ActionTask>();

        internal override bool repeatsActions => repeatStateActions;

        protected override void OnEnter()
        {
            entries++;
            Restart();
            OnUpdate();
        }

        void Restart()
        {
            status = Status.Running;
            next = 0;
            failed = false;
            finished.Clear();
            started.Clear();
        }

        protected override void OnUpdate()
        {
            if (isFinished)
            {
                if (!repeatStateActions)
                {
                    return;
                }
                Restart();
            }
            var entry = entries;
            for (var i = runInParallel ? 0 : next; i < actions.Count; i++)
            {
                if (finished.Contains(actions[i]))
                {
                    continue;
                }
                var action = actions[i];
                var result = started.Add(action) || action.isRunning ? action.Execute(fsm.agent, fsm.blackboard) : action.status;
                if (entry != entries || status != Status.Running)
                {
                    return;
                }
                if (result == Status.Running)
                {
                    if (runInParallel)
                    {
                        continue;
                    }
                    return;
                }
                failed |= result == Status.Failure;
                finished.Add(action);
                next = i + 1;
            }
            if (finished.Count == actions.Count)
            {
                Finish(!failed);
            }
        }

        protected override void OnExit()
        {
            foreach (var action in actions)
            {
                action.EndAction(null);
            }
        }

        protected override void OnPause()
        {
            foreach (var action in actions)
            {
                action.Pause();
            }
        }

        internal override Node Duplicate()
        {
            var copy = (ActionState)base.Duplicate();
            copy.actions = actions.ConvertAll(a => (ActionTask)a.Clone());
            copy.finished = new HashSet<ActionTask>();
            copy.started = new HashSet<ActionTask>();
            return copy;
        }
    }

    public class FSMOwner : GraphOwner<FSM>
    {
        public string currentStateName
        {
            get
            {
                var fsm = runningGraph as FSM;
                return fsm != null && fsm.isRunning ? fsm.currentStateName : null;
            }
        }
    }
}
