// Stand-in of Unity's instantiation copy: deep clone of a GameObject hierarchy, references inside it re-pointed to the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Dictionary<object, object> NewMap() { return new Dictionary<object, object>(ReferenceEqualityComparer.Instance); }

        // The clone is built as an asset (no life cycle); Object.Instantiate then activates it.
        internal static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            EngineLoop.s_BuildingAsset++;
            try
            {
                GameObject clone = CloneObject(src, null, map, pairs);
                foreach (var p in pairs)
                {
                    if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
                    CopyFields(p.Key, p.Value, p.Key.GetType(), null, map);
                }
                return clone;
            }
            finally
            {
                EngineLoop.s_BuildingAsset--;
            }
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) go.AddComponent(st.GetType());
            Transform t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            map[st] = t;
            pairs.Add(new KeyValuePair<Component, Component>(st, t));
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                go.AttachComponent(c);
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (Transform child in st.m_Children) CloneObject(child.m_GameObject, t, map, pairs);
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        internal static void CopyFields(object src, object dst, Type t, Type stop, Dictionary<object, object> map)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != stop && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(f))
                {
                    // Private fields are copied whether or not they carry SerializeField; Unity's
                    // Instantiate copies only serialized fields and leaves other private fields at
                    // their default values in the clone.
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    if (TryCopy(field.GetValue(src), map, out object copy)) field.SetValue(dst, copy);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null) return true;
            if (v is Object uo)
            {
                if (map.TryGetValue(uo, out object mapped)) copy = mapped;
                return true;
            }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
            if (v is Delegate) return false;
            // Through the map, a plain object reached twice or through a cycle comes out as one
            // shared copy; Unity's serializer, without SerializeReference, writes such objects
            // inline, so each field gets a separate copy.
            if (map.TryGetValue(v, out copy)) return true;
            if (vt.IsArray)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    if (TryCopy(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                }
                copy = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                map[v] = nl;
                foreach (object item in (IList)v)
                {
                    if (TryCopy(item, map, out object e)) nl.Add(e);
                }
                copy = nl;
                return true;
            }
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || (vt.Namespace ?? "").StartsWith("System"))
            {
                copy = null;
                return false;
            }
            object n;
            try
            {
                n = Activator.CreateInstance(vt, true);
            }
            catch (Exception)
            {
                n = RuntimeHelpers.GetUninitializedObject(vt);
            }
            map[v] = n;
            CopyFields(v, n, vt, null, map);
            copy = n;
            return true;
        }
    }
}
