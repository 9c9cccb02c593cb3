// Stand-in for the Unity engine (UnityEngine.SceneManagement): written from the game's calls; not Unity's code.
// There are no scene files: loading a scene by name makes a new empty scene, destroys (for a Single load) every
// object not marked DontDestroyOnLoad, and raises the events. Loads happen in the frame loop, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum LocalPhysicsMode { None = 0, Physics2D = 1, Physics3D = 2 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode { get; set; }
        public LocalPhysicsMode localPhysicsMode { get; set; }
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; localPhysicsMode = LocalPhysicsMode.None; }
    }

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
        public bool isLoaded => Info?.loaded ?? false;
        public bool isDirty => false;
        public bool isSubScene => false;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (var go in EngineLoop.SceneObjects())
                if (go.__scene == m_Handle && go.__transform.__parent == null) rootGameObjects.Add(go);
        }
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
            if (i < 0) { buildNames.Add(name); i = buildNames.Count - 1; }
            return i;
        }

        public static int sceneCount => scenes.Count;
        public static int sceneCountInBuildSettings => buildNames.Count;
        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.handle == DontDestroyHandle) return false;
            var old = GetActiveScene();
            activeHandle = scene.handle;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Invalid scene index");
            return new Scene(scenes[index].handle);
        }
        public static Scene GetSceneByName(string name) { var s = scenes.Find(x => x.name == name); return new Scene(s?.handle ?? 0); }
        public static Scene GetSceneByPath(string scenePath) { var s = scenes.Find(x => new Scene(x.handle).path == scenePath); return new Scene(s?.handle ?? 0); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { var s = scenes.Find(x => x.buildIndex == buildIndex); return new Scene(s?.handle ?? 0); }
        public static Scene CreateScene(string sceneName)
        {
            var info = new SceneInfo { handle = nextHandle++, name = sceneName, buildIndex = -1 };
            scenes.Add(info);
            return new Scene(info.handle);
        }
        public static Scene CreateScene(string sceneName, CreateSceneParameters parameters) => CreateScene(sceneName);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, BuildIndexOf(sceneName), mode);
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) { Queue(sceneName, BuildIndexOf(sceneName), parameters.loadSceneMode); return default; }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, BuildIndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) => Queue(sceneName, BuildIndexOf(sceneName), parameters.loadSceneMode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(NameOf(sceneBuildIndex), sceneBuildIndex, mode);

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

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(scenes.Find(s => s.name == sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(scenes.Find(s => s.buildIndex == sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(Info(scene.handle));
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => UnloadSceneAsync(scene);
        [Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances. See Scripting reference for more details.")]
        public static bool UnloadScene(string sceneName) => Unload(scenes.Find(s => s.name == sceneName)) != null;

        static AsyncOperation Unload(SceneInfo info)
        {
            if (info == null || info == dontDestroy || scenes.Count <= 1) return null;
            foreach (var go in EngineLoop.SceneObjects())
                if (go.__transform.__parent == null && go.__scene == info.handle) EngineLoop.DestroyNow(go);
            scenes.Remove(info);
            info.loaded = false;
            if (activeHandle == info.handle)
            {
                var old = new Scene(info.handle);
                activeHandle = scenes[0].handle;
                activeSceneChanged?.Invoke(old, GetActiveScene());
            }
            sceneUnloaded?.Invoke(new Scene(info.handle));
            var op = new AsyncOperation();
            op.Schedule();
            return op;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || go.transform.parent != null || !scene.IsValid()) return;
            SetScene(go, scene.handle);
        }
        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            foreach (var go in sourceScene.GetRootGameObjects()) SetScene(go, destinationScene.handle);
            Unload(Info(sourceScene.handle));
        }

        internal static void MoveToDontDestroy(GameObject root) => SetScene(root, DontDestroyHandle);

        static void SetScene(GameObject go, int handle)
        {
            go.__scene = handle;
            foreach (var c in go.__transform.__children) SetScene(c.__go, handle);
        }
    }

    public struct CreateSceneParameters
    {
        public LocalPhysicsMode localPhysicsMode { get; set; }
        public CreateSceneParameters(LocalPhysicsMode physicsMode) { localPhysicsMode = physicsMode; }
    }
}
