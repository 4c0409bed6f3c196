// Stand-in of UnityEngine.Events (UnityEvent, UnityAction): runtime listeners added, removed and invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                calls.Add(call);
            }
        }

        /// <summary>
        /// Removes only the last entry equal to call, so a listener added twice stays registered
        /// once; Unity's RemoveListener removes every matching runtime listener.
        /// </summary>
        protected void RemoveCall(Delegate call)
        {
            int i = calls.LastIndexOf(call);
            if (i >= 0)
            {
                calls.RemoveAt(i);
            }
        }

        protected Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        /// <summary>
        /// Always 0 in this stub, which keeps no persistent listeners, whereas Unity counts the
        /// calls serialized on the event in the Inspector.
        /// </summary>
        public int GetPersistentEventCount()
        {
            return 0;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in GetCalls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in GetCalls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in GetCalls())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
