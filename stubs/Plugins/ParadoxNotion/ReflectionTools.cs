// Stand-in of ParadoxNotion's reflection helpers: finds a type's fields of a kind and converts values between types.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ParadoxNotion
{
    public static class ReflectionTools
    {
        static readonly Dictionary<(Type, Type), FieldInfo[]> fieldCache = new Dictionary<(Type, Type), FieldInfo[]>();

        public static FieldInfo[] GetFieldsOfType(Type owner, Type fieldType)
        {
            if (fieldCache.TryGetValue((owner, fieldType), out var cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (var t = owner; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fieldType.IsAssignableFrom(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return fieldCache[(owner, fieldType)] = list.ToArray();
        }

        public static bool TryConvert(object value, Type to, out object result)
        {
            result = value;
            if (value == null)
            {
                result = to.IsValueType ? Activator.CreateInstance(to) : null;
                return true;
            }
            if (to.IsInstanceOfType(value))
            {
                return true;
            }
            var asGo = value as GameObject;
            var asComp = value as Component;
            if (to == typeof(GameObject) && asComp != null)
            {
                result = asComp.gameObject;
                return true;
            }
            if (typeof(Component).IsAssignableFrom(to) && (asGo != null || asComp != null))
            {
                result = asGo != null ? asGo.GetComponent(to) : asComp.GetComponent(to);
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to))
            {
                try
                {
                    result = to.IsEnum ? Enum.ToObject(to, value) : Convert.ChangeType(value, to);
                    return true;
                }
                catch (Exception) { }
            }
            result = null;
            return false;
        }
    }
}
