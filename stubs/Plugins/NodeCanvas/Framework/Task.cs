// Stand-in of NodeCanvas tasks: ActionTask/ConditionTask bound to an owner's agent and blackboard, with their life cycle.
using System;
using System.Collections;
using System.Reflection;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
        Resting = 3,
        Error = 4,
        Optional = 5
    }

    public abstract class Task
    {
        Component _agent;
        int bindState;

        protected Task()
        {
            foreach (var f in BBFields)
            {
                if (f.GetValue(this) == null && !f.FieldType.IsAbstract)
                {
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        FieldInfo[] BBFields => ReflectionTools.GetFieldsOfType(GetType(), typeof(BBParameter));

        public Component ownerAgent { get; private set; }

        public IBlackboard blackboard { get; private set; }

        public Component agent => _agent;
        public virtual Type agentType => typeof(Component);

        public string name
        {
            get
            {
                var attr = GetType().GetCustomAttribute<NameAttribute>();
                return attr != null ? attr.name : GetType().Name;
            }
        }

        protected virtual string info => name;
        protected virtual string OnInit() => null;

        internal bool Bind(Component owner, IBlackboard bb)
        {
            if (bindState != 0 && ReferenceEquals(owner, ownerAgent) && bb == blackboard)
            {
                return bindState > 0;
            }
            ownerAgent = owner;
            blackboard = bb;
            foreach (var f in BBFields)
            {
                if (f.GetValue(this) is BBParameter p)
                {
                    p.bb = bb;
                }
            }
            _agent = owner == null || agentType.IsInstanceOfType(owner) ? owner : owner.GetComponent(agentType);
            var error = _agent == null ? "no agent of type " + agentType.Name : OnInit();
            bindState = error == null ? 1 : -1;
            if (error != null)
            {
                Debug.LogError("<b>Task Init Error</b> " + name + ": " + error);
            }
            return bindState > 0;
        }

        internal Task Clone()
        {
            var copy = (Task)MemberwiseClone();
            copy.ownerAgent = null;
            copy.blackboard = null;
            copy._agent = null;
            copy.bindState = 0;
            foreach (var f in BBFields)
            {
                if (f.GetValue(this) is BBParameter p)
                {
                    f.SetValue(copy, p.Copy());
                }
            }
            copy.OnCloned();
            return copy;
        }

        internal virtual void OnCloned() { }

        MonoBehaviour routineHost => ownerAgent as MonoBehaviour ?? _agent as MonoBehaviour;

        protected Coroutine StartCoroutine(IEnumerator routine) => routineHost.StartCoroutine(routine);

        protected void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routineHost != null)
            {
                routineHost.StopCoroutine(routine);
            }
        }

        protected void StopCoroutine(IEnumerator routine)
        {
            if (routine != null && routineHost != null)
            {
                routineHost.StopCoroutine(routine);
            }
        }
    }

    public abstract class ActionTask : Task
    {
        float startTime;
        float endTime;

        public Status status { get; private set; } = Status.Resting;
        public bool isRunning => status == Status.Running;

        public bool isPaused { get; private set; }

        public float elapsedTime => (isRunning ? Time.time : endTime) - startTime;

        public Status Execute(Component agent, IBlackboard bb)
        {
            if (isRunning)
            {
                isPaused = false;
                OnUpdate();
                return status;
            }
            if (!Bind(agent, bb))
            {
                return status = Status.Failure;
            }
            status = Status.Running;
            isPaused = false;
            startTime = Time.time;
            OnExecute();
            return status;
        }

        public void EndAction()
        {
            EndAction(true);
        }

        public void EndAction(bool success)
        {
            EndAction((bool?)success);
        }

        public void EndAction(bool? success)
        {
            if (!isRunning)
            {
                return;
            }
            endTime = Time.time;
            status = success == null ? Status.Resting : success.Value ? Status.Success : Status.Failure;
            isPaused = false;
            OnStop();
        }

        public void Pause()
        {
            if (isRunning && !isPaused)
            {
                isPaused = true;
                OnPause();
            }
        }

        internal override void OnCloned()
        {
            status = Status.Resting;
            isPaused = false;
        }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
        protected virtual void OnPause() { }
    }

    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public override Type agentType => typeof(T);
        public new T agent => base.agent as T;
    }

    public abstract class ConditionTask : Task
    {
        public bool invert;
        int yielded = -1;

        public bool CheckCondition(Component agent, IBlackboard bb)
        {
            if (!Bind(agent, bb))
            {
                return false;
            }
            var result = OnCheck();
            if (yielded != -1)
            {
                result = yielded == 1;
                yielded = -1;
            }
            return invert ? !result : result;
        }

        protected virtual bool OnCheck() => true;

        /// <summary>
        /// The yielded value waits until the next CheckCondition, however many frames later, and
        /// then replaces what OnCheck returned, while NodeCanvas holds a yielded value for one
        /// frame only.
        /// </summary>
        protected void YieldReturn(bool value)
        {
            yielded = value ? 1 : 0;
        }
    }

    public abstract class ConditionTask<T> : ConditionTask where T : class
    {
        public override Type agentType => typeof(T);
        public new T agent => base.agent as T;
    }
}
