// Stand-in of NodeCanvas graphs: Graph assets instanced per owner, ticked each frame, receiving events; nodes and connections.
using System;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework.Internal;
using UnityEngine;

namespace NodeCanvas.Framework.Internal
{
    public class EventData
    {
        public string name;
        public object value;
        internal int lastUpdate;
    }
}

namespace NodeCanvas.Framework
{
    public abstract class Node
    {
        public string name;

        public Graph graph { get; internal set; }

        public Status status { get; protected set; } = Status.Resting;
        public virtual void OnGraphStarted() { }
        public Status Execute(Component agent, IBlackboard blackboard) => status = OnExecute(agent, blackboard);
        protected virtual Status OnExecute(Component agent, IBlackboard blackboard) => Status.Optional;
        protected Coroutine StartCoroutine(IEnumerator routine) => ((MonoBehaviour)graph.agent).StartCoroutine(routine);

        internal virtual Node Duplicate()
        {
            var copy = (Node)MemberwiseClone();
            copy.status = Status.Resting;
            return copy;
        }

        internal virtual void Relink(Dictionary<Node, Node> map) { }
    }

    public class Connection
    {
        public Node targetNode;
        public Status Execute(Component agent, IBlackboard blackboard) => targetNode.Execute(agent, blackboard);
    }

    public abstract class Graph : ScriptableObject
    {
        /// <summary>
        /// Only normal and manual updating exist in this stub, while NodeCanvas also offers late
        /// and fixed update modes, so a graph here can't be ticked in LateUpdate or FixedUpdate.
        /// </summary>
        public enum UpdateMode
        {
            NormalUpdate,
            Manual
        }

        static readonly List<Graph> runningGraphs = new List<Graph>();
        static readonly HashSet<string> warned = new HashSet<string>();
        static bool hooked;
        internal static Graph current;
        readonly List<EventData> events = new List<EventData>();
        int updateCount;
        Action<bool> onFinish;

        public List<Node> allNodes = new List<Node>();
        public Node primeNode;
        public UpdateMode updateMode;

        public Component agent { get; internal set; }

        public IBlackboard blackboard { get; private set; }

        public bool isRunning { get; private set; }

        public bool isPaused { get; private set; }

        public T AddNode<T>(T node) where T : Node
        {
            node.graph = this;
            allNodes.Add(node);
            if (primeNode == null)
            {
                primeNode = node;
            }
            return node;
        }

        public void StartGraph(Component agent, IBlackboard blackboard, Action<bool> callback = null)
        {
            if (isRunning)
            {
                if (isPaused)
                {
                    isPaused = false;
                }
                return;
            }
            if (primeNode == null)
            {
                if (warned.Add(name))
                {
                    Debug.LogWarning("Graph '" + name + "' has no start node and does not run");
                }
                return;
            }
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnUpdate += UpdateAll;
            }
            this.agent = agent;
            this.blackboard = blackboard;
            onFinish = callback;
            events.Clear();
            isRunning = true;
            isPaused = false;
            runningGraphs.Add(this);
            foreach (var node in allNodes)
            {
                node.OnGraphStarted();
            }
            var previous = current;
            current = this;
            try
            {
                OnGraphStarted();
            }
            finally
            {
                current = previous;
            }
        }

        public void Stop(bool success = true)
        {
            if (!isRunning)
            {
                return;
            }
            isRunning = false;
            isPaused = false;
            runningGraphs.Remove(this);
            OnGraphStopped();
            var callback = onFinish;
            onFinish = null;
            if (callback != null)
            {
                callback(success);
            }
        }

        public void Pause()
        {
            if (isRunning && !isPaused)
            {
                isPaused = true;
                OnGraphPaused();
            }
        }

        public void UpdateGraph()
        {
            if (!isRunning || isPaused)
            {
                return;
            }
            if (agent == null)
            {
                Stop(false);
                return;
            }
            updateCount++;
            events.RemoveAll(e => e.lastUpdate < updateCount);
            var previous = current;
            current = this;
            try
            {
                OnGraphUpdate();
            }
            finally
            {
                current = previous;
            }
        }

        static void UpdateAll()
        {
            foreach (var graph in runningGraphs.ToArray())
            {
                if (graph.updateMode != UpdateMode.NormalUpdate)
                {
                    continue;
                }
                try
                {
                    graph.UpdateGraph();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        public void SendEvent(string eventName, object value = null)
        {
            if (isRunning && eventName != null)
            {
                events.Add(new EventData { name = eventName, value = value, lastUpdate = updateCount + 1 });
            }
        }

        public static void SendGlobalEvent(string eventName, object value = null)
        {
            foreach (var graph in runningGraphs.ToArray())
            {
                graph.SendEvent(eventName, value);
            }
        }

        public EventData GetReceivedEvent(string eventName) => events.FindLast(e => e.name == eventName && e.lastUpdate >= updateCount);

        internal Graph Instantiate(Component owner)
        {
            var copy = (Graph)CreateInstance(GetType());
            copy.name = name;
            copy.agent = owner;
            var map = new Dictionary<Node, Node>();
            foreach (var node in allNodes)
            {
                var clone = node.Duplicate();
                clone.graph = copy;
                map[node] = clone;
                copy.allNodes.Add(clone);
            }
            foreach (var clone in copy.allNodes)
            {
                clone.Relink(map);
            }
            copy.primeNode = primeNode != null ? map[primeNode] : null;
            OnInstantiated(copy, map);
            return copy;
        }

        protected virtual void OnInstantiated(Graph copy, Dictionary<Node, Node> map) { }
        protected virtual void OnGraphStarted() { }
        protected virtual void OnGraphUpdate() { }
        protected virtual void OnGraphStopped() { }
        protected virtual void OnGraphPaused() { }
    }

    public abstract class GraphOwner : MonoBehaviour
    {
        public Graph.UpdateMode updateMode = Graph.UpdateMode.NormalUpdate;

        // What the owner does when first enabled: start its behaviour, or wait until the game starts it.
        public enum EnableAction { EnableBehaviour, DoNothing }
        public EnableAction enableAction = EnableAction.EnableBehaviour;

        Dictionary<Graph, Graph> instances;
        GraphOwner instancesOwner;
        Graph instance;
        bool started;
        bool disabled;

        public abstract Graph graph { get; set; }

        public IBlackboard blackboard
        {
            get
            {
                var bb = GetComponent<Blackboard>();
                return bb != null ? bb : gameObject.AddComponent<Blackboard>();
            }
        }

        protected Graph runningGraph => instance != null && ReferenceEquals(instance.agent, this) ? instance : null;
        public bool isRunning => runningGraph != null && runningGraph.isRunning;
        public bool isPaused => runningGraph != null && runningGraph.isPaused;

        public void StartBehaviour()
        {
            StartBehaviour(null);
        }

        public void StartBehaviour(Action<bool> callback)
        {
            started = true;
            if (graph == null || disabled)
            {
                return;
            }
            if (instances == null || !ReferenceEquals(instancesOwner, this))
            {
                instances = new Dictionary<Graph, Graph>();
                instancesOwner = this;
            }
            if (!instances.TryGetValue(graph, out var copy))
            {
                copy = instances[graph] = graph.Instantiate(this);
            }
            if (runningGraph != null && runningGraph != copy)
            {
                runningGraph.Stop();
            }
            instance = copy;
            copy.updateMode = updateMode;
            copy.StartGraph(this, blackboard, callback);
        }

        public void StopBehaviour()
        {
            if (runningGraph != null)
            {
                runningGraph.Stop();
            }
        }

        public void PauseBehaviour()
        {
            if (runningGraph != null)
            {
                runningGraph.Pause();
            }
        }

        public void UpdateBehaviour()
        {
            if (runningGraph != null)
            {
                runningGraph.UpdateGraph();
            }
        }

        public void SendEvent(string eventName)
        {
            SendEvent<object>(eventName, null);
        }

        public void SendEvent<T>(string eventName, T eventValue)
        {
            if (runningGraph != null)
            {
                runningGraph.SendEvent(eventName, eventValue);
            }
        }

        protected virtual void Start()
        {
            if (!started && enableAction == EnableAction.EnableBehaviour)
            {
                StartBehaviour();
            }
        }

        protected virtual void OnEnable()
        {
            disabled = false;
            if (started)
            {
                StartBehaviour();
            }
        }

        /// <summary>
        /// Disabling the owner always stops its graph in this stub, while NodeCanvas owners also
        /// have a disable action that can pause the graph or leave it running instead.
        /// </summary>
        protected virtual void OnDisable()
        {
            StopBehaviour();
            disabled = true;
        }

        protected virtual void OnDestroy()
        {
            StopBehaviour();
        }
    }

    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        public T behaviour;

        public override Graph graph
        {
            get { return behaviour; }
            set { behaviour = (T)value; }
        }

        public void SwitchBehaviour(T newGraph)
        {
            SwitchBehaviour(newGraph, null);
        }

        public void SwitchBehaviour(T newGraph, Action<bool> callback)
        {
            StopBehaviour();
            behaviour = newGraph;
            StartBehaviour(callback);
        }
    }
}
