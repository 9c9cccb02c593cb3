// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// The frame loop (EngineLoop: the stand-in's own entry point), Unity's messages found by reflection (OnGUI too), Time,
// coroutines and their yield instructions, Invoke, deferred Destroy, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop. A player program or a test builds its objects, then calls Step (one frame)
    /// or Run (frames at a fixed step until keepGoing answers false or Application.Quit is called).
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Set by Application.Quit; Run stops after the frame.</summary>
        public static bool quitRequested;
        /// <summary>When true (default), Run keeps frames at real-time pace (sleeps the rest of each step).</summary>
        public static bool paced = true;
        /// <summary>Folder for Application.persistentDataPath (PlayerPrefs live there); null: ./userdata under the working directory.</summary>
        public static string persistentDataPath;
        /// <summary>The Resources folder; null: "Resources" next to Game.dll, else src/Resources found upwards from the working directory.</summary>
        public static string resourcesPath;
        /// <summary>When true (default), Debug writes to stderr.</summary>
        public static bool logToConsole = true;
        /// <summary>The platform the player was built for, which Application.platform reports (default LinuxPlayer).</summary>
        public static RuntimePlatform buildPlatform = RuntimePlatform.LinuxPlayer;
        /// <summary>Raised at the end of every frame (after end-of-frame coroutines and destroys).</summary>
        public static event Action frameEnded;

        internal static int assetDepth;
        static int buildDepth;
        static int mainThreadId;
        static int serial;
        static bool quitHandled;
        static bool inFrame;
        static double fixedAccumulator;

        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Component> ticking = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> assets = new List<Object>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();

        internal static bool IsMainThread => mainThreadId == 0 || mainThreadId == Environment.CurrentManagedThreadId;

        // ---------------- frame ----------------

        /// <summary>One frame: Start of new scripts, FixedUpdate, Update, coroutines and Invoke, LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void Step(float deltaTime)
        {
            mainThreadId = Environment.CurrentManagedThreadId;
            if (deltaTime < 0 || float.IsNaN(deltaTime)) deltaTime = 0;
            inFrame = true;
            try
            {
                ProcessDestroys();
                Time.Advance(deltaTime);
                Input.BeginFrame();
                while (mainThreadActions.TryDequeue(out var action)) Guard(action);
                PollOperations();
                SceneManagement.SceneManager.ProcessLoads();
                RunStarts();

                fixedAccumulator += Time.__deltaTime;
                int fixedSteps = 0;
                float fdt = Time.fixedDeltaTime;
                // At most ten fixed steps run per frame, and the leftover time is dropped after
                // ten. Unity bounds the count only through the maximumDeltaTime cap on deltaTime:
                // 0.3333333 / 0.02 allows about sixteen steps.
                while (fdt > 0 && fixedAccumulator >= fdt && fixedSteps < 10)
                {
                    fixedAccumulator -= fdt;
                    fixedSteps++;
                    Time.__inFixed = true;
                    Time.__fixedTime += fdt;
                    try { Tick(Messages.FixedUpdate); } finally { Time.__inFixed = false; }
                    ResumeCoroutines(Coroutine.KFixed);
                }
                if (fixedSteps == 10) fixedAccumulator = 0;

                RunStarts();
                Tick(Messages.Update);
                ResumeCoroutines(Coroutine.KFrame);
                RunInvokes();
                RunTimedDestroys();
                Tick(Messages.LateUpdate);
                SceneManagement.SceneManager.ProcessLoads();
                // Rendering: Unity calls OnGUI at least twice a frame (its Layout and Repaint events), before end of frame.
                Tick(Messages.OnGUI);
                Tick(Messages.OnGUI);
                ResumeCoroutines(Coroutine.KEndOfFrame);
                ProcessDestroys();
                if (quitRequested && !quitHandled)
                {
                    quitHandled = true;
                    foreach (var go in SceneObjects())
                        foreach (var c in go.__components.ToArray())
                            if (c.__awoken && c.IsAlive) Messages.Send(c, Messages.OnApplicationQuit);
                    PlayerPrefs.Save();
                }
                Compact();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            var ended = frameEnded;
            if (ended != null) Guard(ended);
        }

        /// <summary>Runs frames of <paramref name="step"/> seconds while keepGoing() (null: always) and Application.Quit was not called.</summary>
        public static void Run(float step, Func<bool> keepGoing)
        {
            var clock = Stopwatch.StartNew();
            double next = 0;
            while (!quitRequested && (keepGoing == null || keepGoing()))
            {
                Step(step);
                if (!paced) continue;
                next += step;
                double ahead = next - clock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
                else if (ahead < -1) next = clock.Elapsed.TotalSeconds;
            }
        }

        /// <summary>Drops every object (no messages are sent), clears loaded assets, time, input, scenes and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray()) MarkDestroyed(go);
            foreach (var a in assets.ToArray()) a.__destroyed = true;
            gameObjects.Clear(); ticking.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroy.Clear(); timedDestroy.Clear(); assets.Clear(); pendingOps.Clear(); pendingAwake.Clear();
            while (mainThreadActions.TryDequeue(out _)) { }
            assetDepth = 0; buildDepth = 0; mainThreadId = 0; serial = 0; fixedAccumulator = 0;
            quitRequested = false; quitHandled = false;
            buildPlatform = RuntimePlatform.LinuxPlayer;
            Time.Reset();
            Input.ResetAll();
            Resources.ClearCache();
            PlayerPrefs.ResetCache();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Runs an action on the loop's thread at the start of the next frame (used by network completions).</summary>
        internal static void Post(Action action) => mainThreadActions.Enqueue(action);

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---------------- objects ----------------

        internal static void RegisterGameObject(GameObject go) => gameObjects.Add(go);
        internal static void RegisterAsset(Object o) { if (!assets.Contains(o)) assets.Add(o); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.__destroyed && !go.__isAsset) yield return go;
        }
        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.__destroyed) yield return go;
        }
        internal static IEnumerable<Object> Assets() => assets.ToArray();

        internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            var result = new List<Object>();
            if (type == null) return result;
            foreach (var go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { result.Add(go); if (firstOnly) return result; }
                foreach (var c in go.__components)
                    if (c.IsAlive && type.IsInstanceOfType(c)) { result.Add(c); if (firstOnly) return result; }
            }
            foreach (var a in assets)
                if (a.IsAlive && type.IsInstanceOfType(a) && !(a is GameObject) && !(a is Component)) { result.Add(a); if (firstOnly) return result; }
            return result;
        }

        internal static void BeginBuild() => buildDepth++;
        internal static void EndBuild()
        {
            if (--buildDepth > 0) return;
            buildDepth = 0;
            while (pendingAwake.Count > 0)
            {
                var batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (var c in batch) c.__pending = false;
                foreach (var c in batch)
                    if (c.IsAlive && !c.__awoken && c.__go != null && c.__go.activeInHierarchy) AwakeAndEnable(c);
            }
        }

        internal static void RegisterComponent(Component c)
        {
            c.__pending = true;
            pendingAwake.Add(c);
            if (!c.__isAsset && Messages.HasAny(c.GetType(), Messages.Update, Messages.LateUpdate, Messages.FixedUpdate, Messages.Start, Messages.OnGUI)) ticking.Add(c);
        }

        static void AwakeAndEnable(Component c)
        {
            c.__awoken = true;
            Messages.Send(c, Messages.Awake);
            if (c.IsAlive && c.IsEnabledForLoop && c.__go.activeInHierarchy) Enable(c);
        }

        static void Enable(Component c)
        {
            if (c.__enabledCalled) return;
            c.__enabledCalled = true;
            Messages.Send(c, Messages.OnEnable);
            if (!c.__started && !c.__startQueued && c.IsAlive)
            {
                c.__startQueued = true;
                startQueue.Add(c);
            }
        }

        static void Disable(Component c)
        {
            if (!c.__enabledCalled) return;
            c.__enabledCalled = false;
            Messages.Send(c, Messages.OnDisable);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!b.__awoken) return;
            if (value) Enable(b); else Disable(b);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (active) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (var c in go.__components.ToArray())
            {
                if (c.__pending || !c.IsAlive) continue;
                if (!go.activeInHierarchy) return;
                if (!c.__awoken) AwakeAndEnable(c);
                else if (c.IsEnabledForLoop) Enable(c);
            }
            foreach (var child in go.__transform.__children.ToArray())
                if (child.__go.__activeSelf && child.__go.activeInHierarchy) ActivateTree(child.__go);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.__components.ToArray())
            {
                if (c.__pending || !c.IsAlive) continue;
                Disable(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
            }
            foreach (var child in go.__transform.__children.ToArray())
                if (child.__go.__activeSelf) DeactivateTree(child.__go);
        }

        internal static void SendTransformMessages(Transform moved, Transform parent)
        {
            if (moved != null) SendTree(moved.__go, Messages.OnTransformParentChanged);
            if (parent != null)
                foreach (var c in parent.__go.__components.ToArray())
                    if (c.__awoken && c.IsAlive) Messages.Send(c, Messages.OnTransformChildrenChanged);
        }
        static void SendTree(GameObject go, int msg)
        {
            foreach (var c in go.__components.ToArray()) if (c.__awoken && c.IsAlive) Messages.Send(c, msg);
            foreach (var child in go.__transform.__children.ToArray()) SendTree(child.__go, msg);
        }

        // ---------------- destroy ----------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.__destroyed) return;
            if (t > 0) timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        static void RunTimedDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (i < timedDestroy.Count && Time.time >= timedDestroy[i].Value)
                {
                    var o = timedDestroy[i].Key;
                    timedDestroy.RemoveAt(i);
                    ScheduleDestroy(o, 0);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.__destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) DeactivateTree(go);
                    SendDestroy(go);
                    go.__transform.__parent?.__children.Remove(go.__transform);
                    go.__transform.__parent = null;
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    Disable(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                    if (c.__awoken) Messages.Send(c, Messages.OnDestroy);
                    c.__destroyed = true;
                    c.__go?.__components.Remove(c);
                    CancelInvoke(c as MonoBehaviour, null);
                    break;
                default:
                    if (obj is ScriptableObject so)
                    {
                        Messages.Send(so, Messages.OnDisable);
                        Messages.Send(so, Messages.OnDestroy);
                    }
                    obj.__destroyed = true;
                    assets.Remove(obj);
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.__components.ToArray())
                if (c.__awoken && c.IsAlive) Messages.Send(c, Messages.OnDestroy);
            foreach (var child in go.__transform.__children.ToArray()) SendDestroy(child.__go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.__destroyed = true;
            foreach (var c in go.__components)
            {
                c.__destroyed = true;
                if (c is MonoBehaviour mb) { StopCoroutines(mb, _ => true); CancelInvoke(mb, null); }
            }
            foreach (var child in go.__transform.__children.ToArray()) MarkDestroyed(child.__go);
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.__destroyed);
            ticking.RemoveAll(c => c.__destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled);
            startQueue.RemoveAll(c => c.__destroyed);
        }

        // ---------------- per-frame ----------------

        static void RunStarts()
        {
            int guard = 0;
            while (startQueue.Count > 0 && guard++ < 100)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var c in batch)
                {
                    c.__startQueued = false;
                    if (c.__started || !c.IsAlive) continue;
                    if (!c.__enabledCalled || c.__go == null || !c.__go.activeInHierarchy) continue;
                    c.__started = true;
                    Messages.Send(c, Messages.Start);
                }
            }
        }

        static void Tick(int msg)
        {
            int n = ticking.Count;
            for (int i = 0; i < n && i < ticking.Count; i++)
            {
                var c = ticking[i];
                if (!c.__started || c.__destroyed || !c.__enabledCalled) continue;
                if (!c.IsEnabledForLoop || !c.__go.activeInHierarchy) continue;
                Messages.Send(c, msg);
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.IsAlive || owner.__go == null || !owner.__go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in coroutines)
                if (!co.done && ReferenceEquals(co.owner, owner) && match(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                object current;
                try
                {
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) { co.done = true; break; }
                        continue;
                    }
                    current = top.Current;
                }
                catch (Exception e)
                {
                    co.done = true;
                    Debug.LogException(e);
                    break;
                }
                if (co.done) break;
                co.setFrame = Time.frameCount;
                co.setSerial = serial;
                co.waitOn = current;
                switch (current)
                {
                    case CustomYieldInstruction cy:
                        bool wait;
                        try { wait = cy.keepWaiting; }
                        catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                        if (!wait) continue;
                        co.kind = Coroutine.KCustom;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds ws:
                        co.kind = Coroutine.KSeconds;
                        co.until = Time.time + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.kind = Coroutine.KEndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        co.kind = Coroutine.KFixed;
                        return;
                    case Coroutine _:
                        co.kind = Coroutine.KCoroutine;
                        return;
                    case AsyncOperation _:
                        co.kind = Coroutine.KAsync;
                        return;
                    default:
                        co.kind = Coroutine.KFrame;
                        return;
                }
            }
        }

        static void ResumeCoroutines(int phase)
        {
            int cut = ++serial;
            int n = coroutines.Count;
            for (int i = 0; i < n && i < coroutines.Count; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if ((object)co.owner != null && (!co.owner.IsAlive || co.owner.__go == null || !co.owner.__go.activeInHierarchy)) { co.done = true; continue; }
                bool ready = false;
                if (phase == Coroutine.KFrame)
                {
                    switch (co.kind)
                    {
                        case Coroutine.KFrame: ready = co.setFrame < Time.frameCount; break;
                        case Coroutine.KSeconds: ready = co.setFrame < Time.frameCount && Time.time >= co.until; break;
                        case Coroutine.KCustom:
                            if (co.setSerial < cut)
                            {
                                try { ready = !((CustomYieldInstruction)co.waitOn).keepWaiting; }
                                catch (Exception e) { co.done = true; Debug.LogException(e); }
                            }
                            break;
                        case Coroutine.KAsync: ready = co.setSerial < cut && ((AsyncOperation)co.waitOn).isDone; break;
                        case Coroutine.KCoroutine: ready = co.setSerial < cut && ((Coroutine)co.waitOn).done; break;
                    }
                }
                else ready = co.kind == phase && co.setSerial < cut;
                if (ready && !co.done) Advance(co);
            }
        }

        // ---------------- Invoke ----------------

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public int setFrame;
            public bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
            => invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + Math.Max(0f, time), setFrame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            if ((object)target == null) return;
            foreach (var e in invokes)
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (var e in invokes)
                if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method)) return true;
            return false;
        }

        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n && i < invokes.Count; i++)
            {
                var e = invokes[i];
                if (e.cancelled) continue;
                if (!e.target.IsAlive) { e.cancelled = true; continue; }
                if (e.setFrame >= Time.frameCount || Time.time < e.time) continue;
                e.cancelled = true;
                var m = Messages.FindMethod(e.target.GetType(), e.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."); e.cancelled = true; continue; }
                try { m.Invoke(e.target, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }

        // ---------------- async operations ----------------

        internal static void AddOperation(AsyncOperation op) { lock (pendingOps) pendingOps.Add(op); }

        static void PollOperations()
        {
            AsyncOperation[] ops;
            lock (pendingOps) ops = pendingOps.ToArray();
            foreach (var op in ops)
            {
                bool done;
                try { done = op.Poll(); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (!done) continue;
                lock (pendingOps) pendingOps.Remove(op);
                op.Complete();
            }
        }
    }

    /// <summary>Finds and calls Unity's messages (Awake, Start, Update...) on scripts by reflection, public or not.</summary>
    internal static class Messages
    {
        internal const int Awake = 0, Start = 1, Update = 2, LateUpdate = 3, FixedUpdate = 4, OnEnable = 5, OnDisable = 6, OnDestroy = 7,
            OnApplicationQuit = 8, OnTransformParentChanged = 9, OnTransformChildrenChanged = 10, OnGUI = 11;
        static readonly string[] names = { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy",
            "OnApplicationQuit", "OnTransformParentChanged", "OnTransformChildrenChanged", "OnGUI" };
        static readonly ConcurrentDictionary<Type, MethodInfo[]> tables = new ConcurrentDictionary<Type, MethodInfo[]>();

        static MethodInfo[] Table(Type t) => tables.GetOrAdd(t, type =>
        {
            var table = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++) table[i] = FindMethod(type, names[i], 0);
            return table;
        });

        internal static bool HasAny(Type t, params int[] msgs)
        {
            var table = Table(t);
            foreach (var m in msgs) if (table[m] != null) return true;
            return false;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) return m;
            }
            return null;
        }

        internal static void Send(Object target, int msg)
        {
            var m = Table(target.GetType())[msg];
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                // Any message that returns IEnumerator is started as a coroutine here. Unity does
                // this for Start and some event messages, but not for Awake, Update, LateUpdate or
                // FixedUpdate.
                if (result is IEnumerator routine && target is MonoBehaviour mb && mb.IsAlive && mb.gameObject.activeInHierarchy)
                    EngineLoop.StartCoroutine(mb, routine, names[msg]);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
        }

    }

    public static class Time
    {
        internal static float __time, __deltaTime, __unscaledTime, __unscaledDeltaTime, __fixedTime, __timeScale = 1f, __smoothDeltaTime;
        internal static double __realtime, __timeAsDouble;
        internal static int __frameCount;
        internal static bool __inFixed;
        internal static float __levelLoadTime;

        internal static void Advance(float dt)
        {
            __frameCount++;
            __unscaledDeltaTime = dt;
            __deltaTime = Math.Min(dt, maximumDeltaTime) * __timeScale;
            __time += __deltaTime;
            __timeAsDouble += __deltaTime;
            __unscaledTime += dt;
            __realtime += dt;
            __smoothDeltaTime = __frameCount == 1 ? __deltaTime : __smoothDeltaTime * 0.8f + __deltaTime * 0.2f;
        }

        internal static void Reset()
        {
            __time = __deltaTime = __unscaledTime = __unscaledDeltaTime = __fixedTime = __smoothDeltaTime = __levelLoadTime = 0f;
            __realtime = __timeAsDouble = 0;
            __frameCount = 0;
            __timeScale = 1f;
            __inFixed = false;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }

        public static float time => __inFixed ? __fixedTime : __time;
        public static float deltaTime => __inFixed ? fixedDeltaTime : __deltaTime;
        public static float unscaledTime => __unscaledTime;
        public static float unscaledDeltaTime => __unscaledDeltaTime;
        /// <summary>
        /// Internal here and set only by Time.Reset. Unity exposes fixedDeltaTime and
        /// maximumDeltaTime as public settable properties.
        /// </summary>
        internal static float fixedDeltaTime = 0.02f;
        internal static float maximumDeltaTime = 0.3333333f;
        public static float timeScale
        {
            get => __timeScale;
            set
            {
                if (value < 0 || value > 100 || float.IsNaN(value)) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                __timeScale = value;
            }
        }
        public static int frameCount => __frameCount;
        /// <summary>Seconds since start as the loop counts them (the sum of the unscaled frame steps).</summary>
        public static float realtimeSinceStartup => (float)__realtime;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait) Reset();
                return wait;
            }
        }
        public override void Reset() { m_WaitUntilTime = -1; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int KFrame = 0, KSeconds = 1, KEndOfFrame = 2, KFixed = 3, KCustom = 4, KAsync = 5, KCoroutine = 6;
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;
        internal object waitOn;
        internal int setFrame;
        internal int setSerial;
        internal float until;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        Action<AsyncOperation> m_Completed;
        internal float __progress;

        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : __progress;
        /// <summary>
        /// Stored but never read, so it does not change when operations complete. In Unity the
        /// priority orders queued asynchronous operations.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) value?.Invoke(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        /// <summary>Polled on the loop's thread at the start of each frame; true once the operation is complete.</summary>
        internal virtual bool Poll() => true;

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            var c = m_Completed;
            m_Completed = null;
            if (c != null)
            {
                try { c(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Queues this operation with the loop: it completes in a later frame once Poll says so.</summary>
        internal void Schedule() => EngineLoop.AddOperation(this);
    }
}
