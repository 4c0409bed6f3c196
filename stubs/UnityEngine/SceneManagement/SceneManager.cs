// Stand-in of UnityEngine.SceneManagement: scenes are built by code the host registers per name; loading happens at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        internal SceneManager.SceneData Data { get { return SceneManager.Get(m_Handle); } }

        public int handle { get { return m_Handle; } }
        public string name { get { return Data?.name; } }
        /// <summary>
        /// The path gives the scene name here, unlike Unity, where it is the asset path of the
        /// scene file.
        /// </summary>
        public string path { get { return Data?.name; } }
        public int buildIndex { get { return Data != null ? Data.buildIndex : -1; } }
        public bool isLoaded { get { return Data != null && Data.loaded; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go.transform.parent == null && go.m_Scene == m_Handle) list.Add(go);
            }
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal class SceneData
        {
            public int handle;
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        class Request
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public int frames;
        }

        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<string> s_BuildOrder = new List<string>();
        static readonly List<SceneData> s_Scenes = new List<SceneData>();
        static readonly List<Request> s_Requests = new List<Request>();
        static int s_NextHandle = 1, s_Active, s_Building = -1;
        internal static int DontDestroyScene = -1;

        static SceneManager() { ResetScenes(); }

        // Host side: the code that builds a scene's objects; the build index is the registration order.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_Builders.ContainsKey(name)) s_BuildOrder.Add(name);
            s_Builders[name] = build;
        }

        internal static SceneData Get(int handle)
        {
            if (handle == DontDestroyScene) return new SceneData { handle = handle, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            return s_Scenes.Find(s => s.handle == handle);
        }

        internal static int CurrentSceneForNewObjects { get { return s_Building >= 0 ? s_Building : s_Active; } }

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_Requests.Clear();
            s_Building = -1;
            s_Active = NewScene("Untitled").handle;
        }

        static SceneData NewScene(string name)
        {
            var d = new SceneData { handle = s_NextHandle++, name = name, buildIndex = s_BuildOrder.IndexOf(name), loaded = true };
            s_Scenes.Add(d);
            return d;
        }

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static Scene GetSceneByName(string name)
        {
            SceneData d = s_Scenes.Find(s => s.name == name);
            return new Scene(d != null ? d.handle : 0);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.handle == DontDestroyScene) return false;
            s_Active = scene.handle;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode).frames = 1; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode).op; }

        static string NameOf(int index) { return index >= 0 && index < s_BuildOrder.Count ? s_BuildOrder[index] : "#" + index; }

        static Request Queue(string name, LoadSceneMode mode)
        {
            var r = new Request { name = name, mode = mode, op = new AsyncOperation() };
            s_Requests.Add(r);
            return r;
        }

        static void Unload(SceneData d)
        {
            foreach (GameObject go in new Scene(d.handle).GetRootGameObjects()) EngineLoop.DestroyNow(go);
            d.loaded = false;
            s_Scenes.Remove(d);
            if (s_Active == d.handle && s_Scenes.Count > 0) s_Active = s_Scenes[0].handle;
        }

        // Called by EngineLoop at the end of each frame: an async load reports progress one frame, then loads.
        internal static void ProcessLoads()
        {
            foreach (Request r in s_Requests.ToArray())
            {
                if (r.frames++ == 0 || !r.op.allowSceneActivation)
                {
                    r.op.m_Progress = 0.9f;
                    continue;
                }
                s_Requests.Remove(r);
                Load(r.name, r.mode);
                r.op.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!s_Builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData d in s_Scenes.ToArray()) Unload(d);
            }
            SceneData scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = scene.handle;
                Time.s_LevelLoad = Time.s_Time;
            }
            int previous = s_Building;
            s_Building = scene.handle;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = previous;
            }
        }
    }
}
