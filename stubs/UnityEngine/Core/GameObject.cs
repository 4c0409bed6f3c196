// Stand-in of UnityEngine.GameObject: component list, activation, AddComponent with [RequireComponent], lookups, Find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal int m_Scene;
        string m_Tag = "Untagged";

        /// <summary>
        /// Any int is stored as the layer in this stub, while Unity accepts only layers 0 to 31 and
        /// logs an error for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
            if (components != null)
            {
                foreach (Type t in components) AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public Scene scene { get { return new Scene(m_Transform.root.gameObject.m_Scene); } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted as a tag here, and null or empty becomes Untagged. Unity
            // rejects a tag that is not defined in the Tag Manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// An undefined tag simply compares unequal in this stub. Unity reports an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Types being added right now: requirements that form a cycle (A needs B, B needs A) are added once.
        static readonly HashSet<Type> s_Adding = new HashSet<Type>();

        public Component AddComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            s_Adding.Add(type);
            try
            {
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    {
                        if (req == null || req.IsAbstract || s_Adding.Contains(req) || GetComponent(req) != null) continue;
                        if (typeof(Transform).IsAssignableFrom(req) && req.IsInstanceOfType(m_Transform)) continue;
                        AddComponent(req);
                    }
                }
            }
            finally
            {
                s_Adding.Remove(type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            EngineLoop.Refresh(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_Asset) EngineLoop.Track(c);
        }

        Component ReplaceTransform(Type type)
        {
            Transform old = m_Transform;
            if (type.IsInstanceOfType(old)) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform c in t.m_Children) c.m_Parent = t;
            if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[0] = t;
            m_Transform = t;
            EngineLoop.Refresh(t);
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T r) return r;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (c is T r) results.Add(r);
            }
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Collect(this, includeInactive, results, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, includeInactive, list, false);
            return list.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.m_Components)
            {
                if (c is T r)
                {
                    list.Add(r);
                    if (first) return true;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (Collect(child.m_GameObject, includeInactive, list, first) && first) return true;
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy) list.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent) any |= t.m_GameObject.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>();
            foreach (Transform t in GetComponentsInChildren<Transform>()) list.Add(t.m_GameObject);
            bool any = false;
            foreach (GameObject go in list) any |= go.Deliver(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (m_Destroyed || m_Asset || !activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                EngineLoop.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }
    }
}
