// Stand-in of NodeCanvas's blackboard: named, typed variables on a component, and BBParameters that read and write them.
using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        string name { get; }
        Dictionary<string, Variable> variables { get; }
        Variable GetVariable(string name, Type ofType = null);
        Variable<T> GetVariable<T>(string name);
        T GetValue<T>(string name);
        Variable SetValue(string name, object value);
        Variable SetValue<T>(string name, T value);
        Variable AddVariable(string name, Type type);
        bool RemoveVariable(string name);
        string[] GetVariableNames();
    }

    [Serializable]
    public abstract class Variable
    {
        public string name;

        public abstract Type varType { get; }

        public object value
        {
            get { return objectValue; }
            set { objectValue = value; }
        }

        protected abstract object objectValue { get; set; }
    }

    [Serializable]
    public class Variable<T> : Variable
    {
        public new T value;
        public override Type varType => typeof(T);

        protected override object objectValue
        {
            get { return value; }
            set { this.value = ReflectionTools.TryConvert(value, typeof(T), out var v) ? (T)v : default(T); }
        }
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        [SerializeField]
        List<Variable> list = new List<Variable>();
        Dictionary<string, Variable> byName;

        public Dictionary<string, Variable> variables
        {
            get
            {
                if (byName == null)
                {
                    byName = new Dictionary<string, Variable>();
                    foreach (var v in list)
                    {
                        byName[v.name] = v;
                    }
                }
                return byName;
            }
        }

        Variable Put(Variable v)
        {
            list.RemoveAll(old => old.name == v.name);
            list.Add(v);
            variables[v.name] = v;
            return v;
        }

        public Variable GetVariable(string name, Type ofType = null)
        {
            if (name == null || !variables.TryGetValue(name, out var v))
            {
                return null;
            }
            return ofType == null || ofType.IsAssignableFrom(v.varType) || v.varType.IsAssignableFrom(ofType) ? v : null;
        }

        public Variable<T> GetVariable<T>(string name)
        {
            var v = GetVariable(name);
            if (v == null || v is Variable<T>)
            {
                return (Variable<T>)v;
            }
            if (v.value != null && !(v.value is T))
            {
                return null;
            }
            return (Variable<T>)Put(new Variable<T> { name = name, value = v.value == null ? default(T) : (T)v.value });
        }

        public T GetValue<T>(string name)
        {
            var v = GetVariable(name);
            return v != null && ReflectionTools.TryConvert(v.value, typeof(T), out var o) ? (T)o : default(T);
        }

        public Variable SetValue(string name, object value) => Set(name, value, value != null ? value.GetType() : typeof(object));
        public Variable SetValue<T>(string name, T value) => Set(name, value, typeof(T) == typeof(object) && value != null ? value.GetType() : typeof(T));

        Variable Set(string name, object value, Type typeIfNew)
        {
            var v = GetVariable(name);
            if (v == null || !ReflectionTools.TryConvert(value, v.varType, out var converted))
            {
                v = Create(name, typeIfNew.IsInstanceOfType(value) || value == null ? typeIfNew : value.GetType());
                converted = value;
            }
            v.value = converted;
            return v;
        }

        public Variable AddVariable(string name, Type type)
        {
            var v = GetVariable(name);
            if (v != null && type.IsAssignableFrom(v.varType))
            {
                return v;
            }
            return Create(name, type);
        }

        Variable Create(string name, Type type)
        {
            var v = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
            v.name = name;
            return Put(v);
        }

        public bool RemoveVariable(string name)
        {
            list.RemoveAll(v => v.name == name);
            return variables.Remove(name);
        }

        public string[] GetVariableNames() => variables.Keys.ToArray();
    }

    public abstract class BBParameter
    {
        string _name;

        public string name
        {
            get { return _name; }
            set { _name = string.IsNullOrEmpty(value) ? null : value; }
        }

        public IBlackboard bb { get; set; }

        public bool useBlackboard => _name != null;

        public bool isNull
        {
            get
            {
                var v = objectValue;
                return v is UnityEngine.Object o ? o == null : v == null;
            }
        }

        public bool isNone => _name == null && isNull;

        public abstract Type varType { get; }

        protected abstract object objectValue { get; }

        internal BBParameter Copy()
        {
            var copy = (BBParameter)MemberwiseClone();
            copy.bb = null;
            return copy;
        }

        public override string ToString() => _name != null ? "$" + _name : isNull ? "None" : objectValue.ToString();
    }

    public class BBParameter<T> : BBParameter
    {
        T _value;

        public BBParameter() { }

        public BBParameter(T value)
        {
            _value = value;
        }

        public T value
        {
            get { return useBlackboard && bb != null ? bb.GetValue<T>(name) : _value; }
            set
            {
                if (useBlackboard && bb != null)
                {
                    bb.SetValue<T>(name, value);
                }
                else
                {
                    _value = value;
                }
            }
        }

        public override Type varType => typeof(T);
        protected override object objectValue => value;
        public static implicit operator BBParameter<T>(T value) => new BBParameter<T>(value);
    }
}
