// Stand-in of Unity's player loop: a fixed-step frame loop driving life-cycle messages, coroutines, Invoke, deferred Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // One Step = one frame of FrameTime seconds. Time.deltaTime = FrameTime * timeScale; FixedUpdate runs once per frame
    // (when timeScale > 0) with Time.fixedDeltaTime = FrameTime * timeScale.
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame is exactly this long whatever real time passes, whereas Unity measures each
        /// frame's real duration.
        /// </summary>
        public static float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }

        public static event Action OnFixedUpdate;
        public static event Action OnUpdate;
        public static event Action OnLateUpdate;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Tracked = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        internal static int s_BuildingAsset;
        static bool s_QuitHandled;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal static IEnumerable<GameObject> AllGameObjects
        {
            get
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed) yield return go;
                }
            }
        }

        internal static void Register(GameObject go)
        {
            if (s_BuildingAsset > 0)
            {
                go.m_Asset = true;
                return;
            }
            go.m_Scene = SceneManager.CurrentSceneForNewObjects;
            s_Objects.Add(go);
        }

        internal static void Track(Component c)
        {
            Callbacks cb = Callbacks.Of(c.GetType());
            if (cb.Start != null || cb.Update != null || cb.LateUpdate != null || cb.FixedUpdate != null) s_Tracked.Add(c);
        }

        // Turns a freshly built (cloned) hierarchy into live scene objects and runs Awake/OnEnable on it.
        internal static void Activate(GameObject root)
        {
            if (s_BuildingAsset > 0) return;
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.m_GameObject;
                if (go.m_Asset)
                {
                    go.m_Asset = false;
                    s_Objects.Add(go);
                    foreach (Component c in go.m_Components) Track(c);
                }
            }
            root.m_Scene = SceneManager.CurrentSceneForNewObjects;
            RefreshTree(root);
        }

        // Turns a live hierarchy into an asset (a prefab template): no more life cycle.
        internal static void MakeAsset(GameObject root)
        {
            root.m_Transform.SetParentRaw(null);
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c.m_Live)
                    {
                        c.m_Live = false;
                        Call(c, Callbacks.Of(c.GetType()).OnDisable);
                    }
                    s_Tracked.Remove(c);
                }
                t.m_GameObject.m_Asset = true;
                s_Objects.Remove(t.m_GameObject);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Asset || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) Refresh(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
        }

        internal static void Refresh(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go == null || go.m_Asset) return;
            bool active = go.activeInHierarchy;
            Callbacks cb = Callbacks.Of(c.GetType());
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, cb.Awake);
                if (c.m_Destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && (!(c is Behaviour b) || b.m_Enabled);
            if (want && !c.m_Live)
            {
                c.m_Live = true;
                Call(c, cb.OnEnable);
            }
            else if (!want && c.m_Live)
            {
                c.m_Live = false;
                Call(c, cb.OnDisable);
                if (!active && c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
        }

        internal class Callbacks
        {
            static readonly Dictionary<Type, Callbacks> s_Cache = new Dictionary<Type, Callbacks>();
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;

            public static Callbacks Of(Type t)
            {
                if (s_Cache.TryGetValue(t, out Callbacks cb)) return cb;
                cb = new Callbacks
                {
                    Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"),
                    Update = Find(t, "Update"), LateUpdate = Find(t, "LateUpdate"), FixedUpdate = Find(t, "FixedUpdate"),
                    OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy")
                };
                s_Cache[t] = cb;
                return cb;
            }

            public static MethodInfo Find(Type t, string name, params Type[] args)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (; t != null && t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, f, null, args, null);
                    if (m != null) return m;
                }
                return null;
            }
        }

        // A method by name taking no argument, or one argument compatible with value (private too, base classes included).
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo noArg = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(f))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                    if (ps.Length == 0 && noArg == null) noArg = m;
                }
            }
            return noArg;
        }

        internal static object Call(Component c, MethodInfo m)
        {
            if (m == null) return null;
            return Invoke(c, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Messages sent to every live MonoBehaviour (OnApplicationQuit, OnApplicationFocus...).
        internal static void Broadcast(string name, object arg)
        {
            foreach (GameObject go in AllGameObjects)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                    MethodInfo m = arg == null ? Callbacks.Find(c.GetType(), name) : Callbacks.Find(c.GetType(), name, arg.GetType());
                    if (m != null) Invoke(c, m, arg == null ? null : new[] { arg });
                }
            }
        }

        /// <summary>
        /// Nothing advances on its own: unlike Unity's player loop, a frame happens only when a
        /// caller invokes Step, Run, RunSeconds or RunUntil.
        /// </summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            foreach (Component c in Snapshot())
            {
                if (c.m_Live && !c.m_Started && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    if (Call(c, Callbacks.Of(c.GetType()).Start) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
                }
            }
            if (Time.timeScale > 0f)
            {
                RunPhase(cb => cb.FixedUpdate);
                Raise(OnFixedUpdate);
                ResumeCoroutines(3);
            }
            RunPhase(cb => cb.Update);
            Raise(OnUpdate);
            ResumeCoroutines(0);
            RunInvokes();
            RunPhase(cb => cb.LateUpdate);
            Raise(OnLateUpdate);
            ResumeCoroutines(2);
            ProcessDestroys();
            SceneManager.ProcessLoads();
            // A quit request only sends OnApplicationQuit once and saves PlayerPrefs; Step goes on
            // running frames afterwards, where Unity would shut the player down.
            if (QuitRequested && !s_QuitHandled)
            {
                s_QuitHandled = true;
                Broadcast("OnApplicationQuit", null);
                PlayerPrefs.Save();
            }
            Input.EndFrame();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            Run(Mathf.CeilToInt(seconds / FrameTime - 1e-4f));
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                Step();
            }
            return cond();
        }

        public static void Reset()
        {
            // Reseeding with 1 makes every reset repeat the same random sequence, unlike Unity,
            // whose Random starts from a varying seed.
            Random.InitState(1);
            foreach (GameObject go in AllGameObjects)
            {
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Tracked.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            SceneManager.ResetScenes();
            Resources.ClearCache();
            Time.ResetTime();
            Input.ResetInput();
            QuitRequested = false;
            s_QuitHandled = false;
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static Component[] Snapshot()
        {
            s_Tracked.RemoveAll(c => c.m_Destroyed);
            return s_Tracked.ToArray();
        }

        static void RunPhase(Func<Callbacks, MethodInfo> pick)
        {
            foreach (Component c in Snapshot())
            {
                if (!c.m_Live || !c.m_Started || c.m_Destroyed) continue;
                MethodInfo m = pick(Callbacks.Of(c.GetType()));
                if (m != null) Invoke(c, m, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && !c.m_Done && match(c)) End(c);
            }
        }

        static void End(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            if (c.m_Done) return;
            // A coroutine without an owner keeps running here, while in Unity every coroutine is
            // started from a MonoBehaviour and belongs to it.
            if ((object)c.m_Owner != null && (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy))
            {
                End(c);
                return;
            }
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.m_Done) return;
            if (!more)
            {
                End(c);
                foreach (Coroutine w in s_Coroutines.ToArray())
                {
                    if (w.m_Wait == c) Advance(w);
                }
                return;
            }
            object y = c.m_Routine.Current;
            c.m_Wait = y;
            c.m_Frame = Time.frameCount;
            if (y is WaitForSeconds ws) c.m_Until = Time.s_Time + ws.m_Seconds;
            else if (y is WaitForSecondsRealtime wr) c.m_Until = Time.s_Unscaled + wr.waitTime;
            else if (y is IEnumerator ie && !(y is CustomYieldInstruction)) c.m_Wait = StartCoroutine(c.m_Owner, ie, null);
        }

        static bool Ready(Coroutine c, int phase)
        {
            object y = c.m_Wait;
            switch (y)
            {
                case WaitForFixedUpdate _: return phase == 3;
                // There is no rendering here, so end of frame means right after LateUpdate,
                // whereas Unity resumes such coroutines after the frame is rendered.
                case WaitForEndOfFrame _: return phase == 2;
                case WaitForSeconds _: return phase == 0 && Time.s_Time + 1e-5 >= c.m_Until;
                case WaitForSecondsRealtime _: return phase == 0 && Time.s_Unscaled + 1e-5 >= c.m_Until;
                case Coroutine w: return phase == 0 && w.m_Done;
                case CustomYieldInstruction cy: return phase == 0 && !cy.keepWaiting;
                case AsyncOperation op: return phase == 0 && op.isDone;
                default: return phase == 0 && Time.frameCount > c.m_Frame;
            }
        }

        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                bool ready;
                try
                {
                    ready = Ready(c, phase);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(c);
                    continue;
                }
                if (ready) Advance(c);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_Time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.owner.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (Time.s_Time + 1e-5 < e.due) continue;
                if (e.rate > 0f) e.due += e.rate;
                else s_Invokes.Remove(e);
                MethodInfo m = Callbacks.Find(e.owner.GetType(), e.method);
                if (m != null) Invoke(e.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        // ---- Destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Destroys.FindAll(p => Time.s_Time + 1e-5 >= p.Value);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(p => due.Contains(p));
                foreach (var p in due)
                {
                    if (!p.Key.m_Destroyed) DestroyNow(p.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) all.Add(t.m_GameObject);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray()) Disable(c);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray()) Kill(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                Transform p = go.m_Transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.m_Transform);
            }
            else if (obj is Transform tr)
            {
                DestroyNow(tr.m_GameObject);
            }
            else if (obj is Component c)
            {
                Disable(c);
                Kill(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void Disable(Component c)
        {
            if (!c.m_Live) return;
            c.m_Live = false;
            Call(c, Callbacks.Of(c.GetType()).OnDisable);
        }

        static void Kill(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
            if (c.m_Awoken) Call(c, Callbacks.Of(c.GetType()).OnDestroy);
            c.m_Destroyed = true;
        }
    }
}
