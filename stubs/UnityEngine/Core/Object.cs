// Stand-in of UnityEngine.Object: identity, null-after-Destroy semantics, Instantiate (deep clone), Destroy, Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so assets are destroyed too. Unity
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj)) EngineLoop.DestroyNow(obj);
        }

        /// <summary>
        /// The root of any given object is kept across loads here without a warning. Unity only
        /// honours root GameObjects and warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go.transform.root.gameObject.m_Scene = SceneManager.DontDestroyScene;
        }

        // Instantiate family.
        public static Object Instantiate(Object original) { return CloneAny(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return CloneAny(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneAny(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneAny(original, null, true, new Pose(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return CloneAny(original, parent, true, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneAny(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneAny(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)CloneAny(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneAny(original, null, true, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)CloneAny(original, parent, true, new Pose(position, rotation)); }

        internal class Pose
        {
            public Vector3 position;
            public Quaternion rotation;
            public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
        }

        static Object CloneAny(Object original, Transform parent, bool worldStays, Pose pose)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = ++s_NextId;
                Cloner.CopyFields(original, copy, original.GetType(), typeof(Object), Cloner.NewMap());
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = Cloner.NewMap();
            GameObject clone = Cloner.CloneHierarchy(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform;
            Transform st = srcGo.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (worldStays && pose == null)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            }
            if (pose != null)
            {
                t.position = pose.position;
                t.rotation = pose.rotation;
            }
            EngineLoop.Activate(clone);
            if (original is Component) return (Object)map[original];
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, true)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in FindAll(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }

        // The array is of the asked type, as Unity's is, so that callers may cast it (e.g. to GameObject[]).
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>(FindAll(type, false));
            var array = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(array);
            return array;
        }

        static IEnumerable<Object> FindAll(Type type, bool first)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
                }
            }
        }
    }
}
