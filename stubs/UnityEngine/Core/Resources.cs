// Stand-in of UnityEngine.Resources, ScriptableObject and TextAsset: assets from the repo's Resources/ folder (JSON, text) and host-registered prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = CreateRaw(type);
            so.Wake();
            return so;
        }

        internal static ScriptableObject CreateRaw(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }

        internal void Wake()
        {
            foreach (string m in new[] { "Awake", "OnEnable" })
            {
                MethodInfo mi = EngineLoop.Callbacks.Find(GetType(), m);
                if (mi != null) EngineLoop.Invoke(this, mi, null);
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".ini", ".csv", ".yaml" };
        static readonly Dictionary<string, Func<Object>> s_Builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        // The repo's Resources/ folder: found by walking up from the current and the program's folder to the one holding Assembly-CSharp.csproj.
        public static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    {
                        for (DirectoryInfo d = new DirectoryInfo(start); d != null && s_Root == null; d = d.Parent)
                        {
                            if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
                            {
                                s_Root = Path.Combine(d.FullName, "Resources");
                            }
                        }
                        if (s_Root != null) break;
                    }
                }
                return s_Root;
            }
            set
            {
                s_Root = value;
                s_Cache.Clear();
            }
        }

        // A prefab template: build() runs once, on first Load, while objects are created as assets (no life cycle).
        public static void RegisterPrefab(string path, Func<GameObject> build) { Register(path, () => build()); }

        public static void RegisterPrefab(string path, GameObject template)
        {
            if (!template.m_Asset) EngineLoop.MakeAsset(template);
            Register(path, () => template);
        }

        // Any asset (a Sprite, a Material, an FSM...) built on first Load.
        public static void Register(string path, Func<Object> build)
        {
            path = Key(path);
            s_Builders[path] = build;
            s_Cache.Remove(path);
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            path = Key(path);
            Object asset = LoadAsset(path, type);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object LoadAsset(string path, Type type)
        {
            if (s_Cache.TryGetValue(path, out Object cached) && !Object.IsNull(cached) && (type.IsInstanceOfType(cached) || cached is GameObject))
            {
                return cached;
            }
            Object asset = null;
            if (s_Builders.TryGetValue(path, out Func<Object> build))
            {
                EngineLoop.s_BuildingAsset++;
                try
                {
                    asset = build();
                }
                finally
                {
                    EngineLoop.s_BuildingAsset--;
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // ScriptableObject assets are read from .json files whose fields are matched by
                // name, rather than from Unity's own serialized asset files.
                string file = FindFile(path, ".json");
                if (file != null) asset = LoadScriptableObject(file, type);
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in s_TextExtensions)
                {
                    string file = FindFile(path, ext);
                    if (file == null) continue;
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
                }
            }
            // A path with no asset still yields a blank object here, unlike Unity, which returns
            // null for a resource that is not found.
            if (asset == null) asset = Placeholder(path, type);
            if (asset == null) return null;
            if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
            s_Cache[path] = asset;
            return asset;
        }

        // Missing art: a blank object named after the path.
        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                EngineLoop.s_BuildingAsset++;
                try
                {
                    var go = new GameObject(name);
                    if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) go.AddComponent(type);
                    return go;
                }
                finally
                {
                    EngineLoop.s_BuildingAsset--;
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset) || type.IsAbstract) return null;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static string FindFile(string path, string ext)
        {
            if (Root == null) return null;
            string file = Path.Combine(Root, path + ext);
            return File.Exists(file) ? file : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            path = Key(path);
            var keys = new SortedSet<string>(StringComparer.Ordinal);
            foreach (string k in s_Builders.Keys)
            {
                if (path.Length == 0 || k.StartsWith(path + "/")) keys.Add(k);
            }
            string dir = Root == null ? null : Path.Combine(Root, path);
            if (dir != null && Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string ext = Path.GetExtension(file);
                    bool ok = typeof(ScriptableObject).IsAssignableFrom(type) ? ext == ".json" : (type == typeof(TextAsset) || type == typeof(Object)) && s_TextExtensions.Contains(ext);
                    if (!ok) continue;
                    string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    keys.Add(rel.Substring(0, rel.Length - ext.Length));
                }
            }
            var result = new List<Object>();
            foreach (string k in keys)
            {
                Object o = Load(k, type);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Completes at once and unloads nothing, whereas Unity frees assets that are no longer
        /// referenced in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// Empty in this stub, whereas Unity frees the given asset's memory, reloading it on the
        /// next access.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        // ---- ScriptableObject from JSON (Unity's serialization rules) ----
        static ScriptableObject LoadScriptableObject(string file, Type type)
        {
            ScriptableObject so = ScriptableObject.CreateRaw(type);
            so.name = Path.GetFileNameWithoutExtension(file);
            try
            {
                JsonConvert.PopulateObject(File.ReadAllText(file), so, JsonSettings);
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: cannot read " + file + ": " + e.Message);
            }
            so.Wake();
            return so;
        }

        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            Converters = { new AssetReferenceConverter(), new ImplicitNumberConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        // Public fields and [SerializeField] private ones, through base classes; no properties.
        class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var list = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo fi in t.GetFields(f))
                    {
                        if (fi.IsDefined(typeof(NonSerializedAttribute), false) || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                        if (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) list.Add(fi);
                    }
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        // A reference to another asset, written as its resource path.
        class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.String) return Load((string)token, objectType);
                if (token.Type == JTokenType.Object && typeof(ScriptableObject).IsAssignableFrom(objectType))
                {
                    ScriptableObject so = ScriptableObject.CreateRaw(objectType);
                    using (JsonReader r = token.CreateReader()) serializer.Populate(r, so);
                    so.Wake();
                    return so;
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteValue(value?.ToString()); }
        }

        // A bare number for a struct that converts from int or float (a LayerMask's bits).
        class ImplicitNumberConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return objectType.IsValueType && !objectType.IsPrimitive && !objectType.IsEnum && Find(objectType, typeof(int)) != null; }

            static MethodInfo Find(Type t, Type from)
            {
                return t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType == from);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Integer) return Find(objectType, typeof(int)).Invoke(null, new object[] { (int)token });
                var plain = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = serializer.ContractResolver });
                return plain.Deserialize(token.CreateReader(), objectType);
            }

            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { }
        }
    }
}
