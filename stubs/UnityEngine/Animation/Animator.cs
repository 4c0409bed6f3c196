// Stand-in of UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: a parameter store and a tiny state machine that the host
// fills (AddBehaviour, AddTransition, SetStateLength, defaultState); Play and transitions call the states' behaviours as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        // True for the state's short name or its full path ("Base Layer.Name" when the host gave no machine).
        public bool IsName(string name)
        {
            return m_Name != null && name != null && (name == m_Name || name == Animator.ShortName(m_Name) || name == Animator.FullPath(m_Name));
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class Transition
        {
            public string condition;
            public string to;
            public string from;
        }

        // A state's length or one of its behaviours; the lists are copied by Instantiate, and each copy makes its own behaviours.
        [Serializable]
        class StateEntry
        {
            public string state;
            public float length;
            public StateMachineBehaviour behaviour;
        }

        public float speed = 1f;
        // The state entered on the first frame (Unity's default state); null leaves the animator stateless until Play.
        public string defaultState;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        HashSet<string> m_Triggers = new HashSet<string>();
        List<StateEntry> m_Entries = new List<StateEntry>();
        List<Transition> m_Transitions = new List<Transition>();
        [NonSerialized] List<StateEntry> m_Own = new List<StateEntry>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;
        static bool s_Registered;

        public Animator()
        {
            if (!s_Registered)
            {
                s_Registered = true;
                EngineLoop.OnUpdate += Tick;
            }
        }

        /// <summary>
        /// Internal here, while Unity's Animator.StringToHash is public.
        /// </summary>
        internal static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "")
            {
                h = (h ^ c) * 16777619;
            }
            return (int)h;
        }

        internal static string ShortName(string state)
        {
            return state.Substring(state.LastIndexOf('.') + 1);
        }

        internal static string FullPath(string state)
        {
            return state.IndexOf('.') < 0 ? "Base Layer." + state : state;
        }

        /// <summary>
        /// Parameters need not be declared here: a Set adds one, and a Get of an unknown name gives
        /// 0 or false, where Unity warns that the parameter does not exist.
        /// </summary>
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        // Host API: a behaviour on a state ("Name" or "Machine.Name"), or on a sub-state machine ("Machine"), which then also gets
        // OnStateMachineEnter/Exit when the current state moves into or out of it.
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            Add(new StateEntry { state = stateName, behaviour = behaviour });
        }

        void Add(StateEntry e)
        {
            Live();
            m_Entries.Add(e);
            m_Own.Add(e);
        }

        // Host API: move to toState (from fromState, or from any state when null) on the next frame when the condition holds:
        // "name" = that trigger is set (it is consumed) or that bool is true, "!name" = that bool is false, "name==N" = that integer is N, null = the state's time is over.
        public void AddTransition(string condition, string toState, string fromState = null)
        {
            m_Transitions.Add(new Transition { condition = condition, to = toState, from = fromState });
        }

        // Host API: a state's length in seconds (1 s when not given).
        public void SetStateLength(string stateName, float seconds) { Add(new StateEntry { state = stateName, length = seconds }); }

        float LengthOf(string state)
        {
            float l = 0f;
            foreach (StateEntry e in m_Entries)
            {
                if (e.state == state && e.length > 0f)
                {
                    l = e.length;
                }
            }
            return l > 0f ? l : 1f;
        }

        // This animator's entries: after Instantiate the copied entries get copies of their behaviours.
        List<StateEntry> Live()
        {
            if (m_Own.Count != m_Entries.Count)
            {
                m_Own.Clear();
                foreach (StateEntry e in m_Entries)
                {
                    m_Own.Add(e.behaviour == null ? e : new StateEntry { state = e.state, behaviour = Instantiate(e.behaviour) });
                }
            }
            return m_Own;
        }

        List<StateMachineBehaviour> On(string key)
        {
            var list = new List<StateMachineBehaviour>();
            foreach (StateEntry e in Live())
            {
                if (e.behaviour != null && e.state == key)
                {
                    list.Add(e.behaviour);
                }
            }
            return list;
        }

        AnimatorStateInfo Info(string state, float time)
        {
            return new AnimatorStateInfo { m_Name = state, normalizedTime = time, length = LengthOf(state) };
        }

        /// <summary>
        /// layerIndex is ignored here: every index reads the one layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(m_State, m_Time); }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = new List<T>();
            foreach (StateEntry e in Live())
            {
                if (e.behaviour is T t && !found.Contains(t))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Play switches state and calls the exit and enter callbacks at once, and it ignores
            // layer; Unity applies Play at the animator's next update.
            Enter(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        // Machines holding a state: "A.B.C" is inside "A" and "A.B".
        static List<string> Machines(string state)
        {
            var list = new List<string>();
            for (int i = state == null ? -1 : state.IndexOf('.'); i >= 0; i = state.IndexOf('.', i + 1))
            {
                list.Add(state.Substring(0, i));
            }
            return list;
        }

        List<StateMachineBehaviour> BehavioursOf(string state)
        {
            var list = new List<StateMachineBehaviour>();
            if (state == null)
            {
                return list;
            }
            foreach (string key in Machines(state))
            {
                list.AddRange(On(key));
            }
            list.AddRange(On(state));
            return list;
        }

        void Enter(string state, float time)
        {
            string old = m_State;
            AnimatorStateInfo oldInfo = Info(old, m_Time);
            foreach (StateMachineBehaviour b in BehavioursOf(old))
            {
                b.OnStateExit(this, oldInfo, 0);
            }
            // OnStateMachineExit and, below, OnStateMachineEnter fire on any move out of or into a
            // machine; Unity calls them only when passing the machine's Exit or Entry node.
            List<string> oldMachines = Machines(old), newMachines = Machines(state);
            foreach (string m in oldMachines)
            {
                if (!newMachines.Contains(m))
                {
                    foreach (StateMachineBehaviour b in On(m))
                    {
                        b.OnStateMachineExit(this, StringToHash(m));
                    }
                }
            }
            m_State = state;
            m_Time = time;
            foreach (string m in newMachines)
            {
                if (!oldMachines.Contains(m))
                {
                    foreach (StateMachineBehaviour b in On(m))
                    {
                        b.OnStateMachineEnter(this, StringToHash(m));
                    }
                }
            }
            AnimatorStateInfo info = Info(state, time);
            foreach (StateMachineBehaviour b in BehavioursOf(state))
            {
                b.OnStateEnter(this, info, 0);
            }
        }

        bool Holds(Transition t)
        {
            if (t.condition == null)
            {
                return t.from != null && m_Time >= 1f;
            }
            if (t.condition.StartsWith("!"))
            {
                return !GetBool(t.condition.Substring(1));
            }
            int eq = t.condition.IndexOf("==");
            if (eq > 0)
            {
                return GetInteger(t.condition.Substring(0, eq)) == int.Parse(t.condition.Substring(eq + 2));
            }
            return m_Triggers.Contains(t.condition) || GetBool(t.condition);
        }

        void Advance(float dt)
        {
            if (m_State == null && !string.IsNullOrEmpty(defaultState))
            {
                Enter(defaultState, 0f);
            }
            m_Time += dt * speed / LengthOf(m_State);
            // Transitions switch at once with no blend time, and at most one fires per frame: the
            // first that holds, in the order added. Unity blends over each transition's duration.
            foreach (Transition t in m_Transitions)
            {
                bool fromOk = t.from == null ? t.to != m_State : Info(m_State, 0f).IsName(t.from);
                if (fromOk && Holds(t))
                {
                    if (t.condition != null)
                    {
                        m_Triggers.Remove(t.condition);
                    }
                    Enter(t.to, 0f);
                    break;
                }
            }
            AnimatorStateInfo info = Info(m_State, m_Time);
            foreach (StateMachineBehaviour b in BehavioursOf(m_State))
            {
                b.OnStateUpdate(this, info, 0);
            }
        }

        static void Tick()
        {
            var animators = new List<Animator>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    animators.AddRange(go.GetComponents<Animator>());
                }
            }
            foreach (Animator a in animators)
            {
                if (a != null && a.enabled)
                {
                    a.Advance(Time.deltaTime);
                }
            }
        }
    }
}
