// Stand-in for the Unity engine (UnityEngine.SceneManagement): written from the game's calls; not Unity's code.
// There are no scene files: loading a scene by name makes a new empty scene, destroys (for a Single load) every
// object not marked DontDestroyOnLoad, and raises the events. Loads happen in the frame loop, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        SceneManager.SceneInfo Info => SceneManager.Info(m_Handle);
        public int handle => m_Handle;
        public bool IsValid() => Info != null;
        public string name { get => Info?.name; set { if (Info != null) Info.name = value; } }
        public string path => Info == null ? null : "Assets/Scenes/" + Info.name + ".unity";
        public int buildIndex => Info?.buildIndex ?? -1;
        public bool isDirty => false;
        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public int handle;
            public string name;
            public int buildIndex;
            public bool loaded = true;
        }

        sealed class LoadRequest
        {
            public string name;
            public int buildIndex;
            public LoadSceneMode mode;
            public SceneLoadOperation op;
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            internal override bool Poll() => !pending.Exists(r => r.op == this);
        }

        internal const int DontDestroyHandle = -1;
        internal static int activeHandle = 1;
        static int nextHandle = 2;
        static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        static readonly SceneInfo dontDestroy = new SceneInfo { handle = DontDestroyHandle, name = "DontDestroyOnLoad", buildIndex = -1 };
        static readonly List<string> buildNames = new List<string> { "Main" };
        static readonly List<LoadRequest> pending = new List<LoadRequest>();

        static SceneManager() { Reset(); }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            scenes.Add(new SceneInfo { handle = 1, name = buildNames[0], buildIndex = 0 });
            activeHandle = 1;
            nextHandle = 2;
        }

        internal static SceneInfo Info(int handle)
        {
            if (handle == DontDestroyHandle) return dontDestroy;
            return scenes.Find(s => s.handle == handle);
        }

        static int BuildIndexOf(string name)
        {
            int i = buildNames.IndexOf(name);
            // A name not yet in the list is added and then loaded as an empty scene; Unity loads
            // nothing for a scene missing from the build settings and logs an error.
            if (i < 0) { buildNames.Add(name); i = buildNames.Count - 1; }
            return i;
        }

        public static Scene GetActiveScene() => new Scene(activeHandle);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, BuildIndexOf(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, BuildIndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode);

        /// <summary>
        /// An index outside the list still loads, named "Scene" plus the index; Unity loads nothing
        /// for an invalid build index and logs an error.
        /// </summary>
        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < buildNames.Count ? buildNames[buildIndex] : "Scene" + buildIndex;

        static AsyncOperation Queue(string name, int buildIndex, LoadSceneMode mode)
        {
            var op = new SceneLoadOperation();
            pending.Add(new LoadRequest { name = name, buildIndex = buildIndex, mode = mode, op = op });
            op.Schedule();
            return op;
        }

        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                var r = pending[0];
                if (!r.op.allowSceneActivation) return;
                pending.RemoveAt(0);
                Load(r);
            }
        }

        static void Load(LoadRequest r)
        {
            var old = GetActiveScene();
            if (r.mode == LoadSceneMode.Single)
            {
                foreach (var go in EngineLoop.SceneObjects())
                    if (go.__transform.__parent == null && go.__scene != DontDestroyHandle) EngineLoop.DestroyNow(go);
                var unloaded = scenes.ToArray();
                scenes.Clear();
                foreach (var s in unloaded) { s.loaded = false; sceneUnloaded?.Invoke(new Scene(s.handle)); }
            }
            var info = new SceneInfo { handle = nextHandle++, name = r.name, buildIndex = r.buildIndex };
            scenes.Add(info);
            var scene = new Scene(info.handle);
            if (r.mode == LoadSceneMode.Single)
            {
                activeHandle = info.handle;
                Time.__levelLoadTime = Time.__time;
                activeSceneChanged?.Invoke(old, scene);
            }
            sceneLoaded?.Invoke(scene, r.mode);
        }

        internal static void MoveToDontDestroy(GameObject root) => SetScene(root, DontDestroyHandle);

        static void SetScene(GameObject go, int handle)
        {
            go.__scene = handle;
            foreach (var c in go.__transform.__children) SetScene(c.__go, handle);
        }
    }

}
