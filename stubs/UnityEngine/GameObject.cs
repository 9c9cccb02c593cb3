// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject: components, activation, messages, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{

    public sealed class GameObject : Object
    {
        internal Transform __transform;
        internal readonly List<Component> __components = new List<Component>();
        internal bool __activeSelf = true;
        internal int __scene;
        string m_Tag = "Untagged";

        public GameObject() : this(null) { }
        public GameObject(string name)
        {
            __name = name ?? "New Game Object";
            __isAsset = EngineLoop.assetDepth > 0;
            __scene = SceneManagement.SceneManager.activeHandle;
            // Every GameObject gets a RectTransform here. In Unity a new GameObject gets a plain
            // Transform.
            var t = new RectTransform();
            t.__go = this;
            __transform = t;
            __components.Add(t);
            EngineLoop.RegisterGameObject(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            EngineLoop.BeginBuild();
            try { foreach (var type in components) AddComponent(type); }
            finally { EngineLoop.EndBuild(); }
        }

        public Transform transform => __transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer here. Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as the tag here. Unity throws for a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        /// <summary>
        /// A plain string compare here. Unity also logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;
        public SceneManagement.Scene scene => new SceneManagement.Scene(__scene);

        public bool activeSelf => __activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (__isAsset || __destroyed || !__activeSelf) return false;
                var p = __transform.__parent;
                return p == null || p.__go.activeInHierarchy;
            }
        }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (__activeSelf == value || __destroyed) return;
            bool was = activeInHierarchy;
            __activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.HierarchyActiveChanged(this, now);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => AddComponent(typeof(T)) as T;

        public Component AddComponent(Type componentType) => AddComponentInternal(componentType, null);

        /// <summary>AddComponent with the chain of component types of the blank parts above (the blank-prefab rule).</summary>
        internal Component AddComponentInternal(Type componentType, List<Type> chain)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a concrete Component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) return __transform;
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                var existing = GetComponent(componentType);
                if (existing != null && existing.GetType() == componentType) return null;
            }
            EngineLoop.BeginBuild();
            try
            {
                foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                        if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
                var c = (Component)Serializer.CreateObject(componentType);
                if (c == null) return null;
                AttachComponent(c);
                Serializer.FillDefaults(c, c, chain);
                return c;
            }
            finally { EngineLoop.EndBuild(); }
        }

        internal void AttachComponent(Component c)
        {
            c.__go = this;
            c.__isAsset = __isAsset;
            __components.Add(c);
            EngineLoop.RegisterComponent(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in __components) if (c is T t && c.IsAlive) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (var c in __components) if (type.IsInstanceOfType(c) && c.IsAlive) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in __components) if ((c.GetType().Name == type || c.GetType().FullName == type) && c.IsAlive) return c;
            return null;
        }

        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in __components) if (c is T t && c.IsAlive) results.Add(t);
        }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); GetComponents(type, l); return l.ToArray(); }
        public void GetComponents(Type type, List<Component> results)
        {
            results.Clear();
            foreach (var c in __components) if (type.IsInstanceOfType(c) && c.IsAlive) results.Add(c);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var c = GetComponentInChildren(typeof(T), includeInactive);
            return c is T t ? t : default;
        }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || ActiveInTree)
            {
                var c = GetComponent(type);
                if (c != null) return c;
            }
            foreach (var child in __transform.__children)
            {
                if (!includeInactive && !child.__go.__activeSelf) continue;
                var c = child.__go.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>Active by the activeSelf chain (as activeInHierarchy, but also for prefab assets).</summary>
        internal bool ActiveInTree
        {
            get
            {
                if (__destroyed || !__activeSelf) return false;
                var p = __transform.__parent;
                return p == null || p.__go.ActiveInTree;
            }
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }
        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.__activeSelf) return;
            foreach (var c in go.__components) if (c is T t && c.IsAlive) results.Add(t);
            foreach (var child in go.__transform.__children) CollectInChildren(child.__go, includeInactive, results);
        }
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var all = GetComponentsInChildren<Component>(includeInactive);
            return Array.FindAll(all, c => type.IsInstanceOfType(c));
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            var c = GetComponentInParent(typeof(T), includeInactive);
            return c is T t ? t : default;
        }
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = __transform; t != null; t = t.__parent)
            {
                if (!includeInactive && !t.__go.ActiveInTree) continue;
                var c = t.__go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInParent(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            for (var t = __transform; t != null; t = t.__parent)
            {
                if (!includeInactive && !t.__go.ActiveInTree) continue;
                foreach (var c in t.__go.__components) if (c is T x && c.IsAlive) results.Add(x);
            }
        }
        public Component[] GetComponentsInParent(Type type) => GetComponentsInParent(type, false);
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
            => Array.FindAll(GetComponentsInParent<Component>(includeInactive), c => type.IsInstanceOfType(c));

        // ---- messages ----

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/');
                int slash = parts.IndexOf('/');
                string rootName = slash < 0 ? parts : parts.Substring(0, slash);
                foreach (var go in EngineLoop.SceneObjects())
                    if (go.__transform.__parent == null && go.__name == rootName && go.activeInHierarchy)
                    {
                        if (slash < 0) return go;
                        var t = go.__transform.Find(parts.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in EngineLoop.SceneObjects())
                if (go.__name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject __go;
        internal bool __awoken;
        internal bool __started;
        internal bool __enabledCalled;
        internal bool __pending;
        internal bool __startQueued;
        /// <summary>Its reference fields that its prefab's data sets to None (JSON null): the blank-prefab rule leaves them null.</summary>
        internal HashSet<string> __none;

        public GameObject gameObject => __go;
        public Transform transform => __go?.__transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>Enabled as Unity sees it for the frame loop: Behaviours have their flag, other components are always on.</summary>
        internal virtual bool IsEnabledForLoop => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public void GetComponents(Type type, List<Component> results) => gameObject.GetComponents(type, results);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => gameObject.GetComponentInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
        public Component[] GetComponentsInChildren(Type t) => gameObject.GetComponentsInChildren(t);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => gameObject.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => gameObject.GetComponentInParent(t);
        public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInParent(includeInactive, results);
        public Component[] GetComponentsInParent(Type t) => gameObject.GetComponentsInParent(t);
        public Component[] GetComponentsInParent(Type t, bool includeInactive) => gameObject.GetComponentsInParent(t, includeInactive);

    }

    public class Behaviour : Component
    {
        internal bool __enabled = true;

        public bool enabled
        {
            get => __enabled;
            set
            {
                if (__enabled == value) return;
                __enabled = value;
                if (__go != null && !__pending && __go.activeInHierarchy) EngineLoop.EnabledChanged(this, value);
            }
        }
        internal override bool IsEnabledForLoop => __enabled;
        public bool isActiveAndEnabled => __enabled && __go != null && __go.activeInHierarchy && IsAlive && __awoken;
    }

    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return EngineLoop.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, [DefaultValue("null")] object value)
        {
            var m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
        public void CancelInvoke() => EngineLoop.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);
        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(string className)
        {
            var t = Serializer.FindType(className);
            if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var so = (ScriptableObject)Serializer.CreateObject(type);
            if (so == null) return null;
            so.__name = "";
            Serializer.FillDefaults(so, null, null);
            Register(so);
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        [Obsolete("Use EditorUtility.SetDirty instead")]
        public void SetDirty() { }

        internal static void Register(ScriptableObject so)
        {
            EngineLoop.RegisterAsset(so);
            Messages.Send(so, Messages.Awake);
            if (so.IsAlive) Messages.Send(so, Messages.OnEnable);
        }
    }
}
