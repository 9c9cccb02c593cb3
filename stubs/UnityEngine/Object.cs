// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// UnityEngine.Object with Unity's null semantics, Instantiate, Destroy, DontDestroyOnLoad and the Find functions.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Internal;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public class Object
    {
        static int s_NextInstanceID;
        int __instanceID;
        internal bool __destroyed;
        internal string __name;
        internal bool __isAsset;

        public Object() { }

        internal int InstanceID
        {
            get
            {
                // IDs are handed out lazily on first request and always count up from 1, whereas
                // Unity gives objects created at runtime negative IDs.
                if (__instanceID == 0) __instanceID = Interlocked.Increment(ref s_NextInstanceID);
                return __instanceID;
            }
        }

        /// <summary>Alive: not destroyed (Unity's "native object still exists").</summary>
        internal bool IsAlive => !__destroyed;

        public string name
        {
            // Unlike Unity, where reading name on a destroyed object throws
            // MissingReferenceException, this stub still returns the stored name after Destroy.
            get
            {
                if (this is Component c) return c.__go != null ? c.__go.__name : __name;
                return __name ?? "";
            }
            set
            {
                if (this is Component c && c.__go != null) c.__go.__name = value;
                else __name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => InstanceID;

        public override int GetHashCode() => InstanceID;

        public override bool Equals(object other)
        {
            var otherAsObject = other as Object;
            if (otherAsObject == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, otherAsObject);
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (rhsNull && lhsNull) return true;
            if (rhsNull) return !lhs.IsAlive;
            if (lhsNull) return !rhs.IsAlive;
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists) => !CompareBaseObjects(exists, null);
        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        public override string ToString() => IsAlive ? name + " (" + GetType().FullName + ")" : "null";

        // ---- Instantiate ----

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Clone(original, null, true, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => Clone(original, parent, true, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
            => Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, worldPositionStays, false, default, default);

        static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var srcGo = original is GameObject g ? g : ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy;
                EngineLoop.BeginBuild();
                try
                {
                    copy = Serializer.CloneHierarchy(srcGo, map);
                    copy.__name = srcGo.__name + "(Clone)";
                    var t = copy.transform;
                    if (setPose)
                    {
                        if (parent != null) t.SetParent(parent, false);
                        t.position = position;
                        t.rotation = rotation;
                    }
                    else if (parent != null)
                        t.SetParent(parent, worldPositionStays);
                }
                finally { EngineLoop.EndBuild(); }
                return original is GameObject ? copy : map.TryGetValue(original, out var mapped) ? mapped : null;
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Serializer.CreateObject(original.GetType());
                Serializer.CopyFields(so, copy, null);
                copy.__name = so.name + "(Clone)";
                ScriptableObject.Register(copy);
                return copy;
            }
            var clone = (Object)original.MemberwiseClone();
            clone.__instanceID = 0;
            clone.__isAsset = false;
            clone.__name = original.name + "(Clone)";
            return clone;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj, [DefaultValue("0.0F")] float t) => EngineLoop.ScheduleDestroy(obj, t);
        public static void Destroy(Object obj) => EngineLoop.ScheduleDestroy(obj, 0f);
        /// <summary>
        /// allowDestroyingAssets is ignored here, so assets are destroyed as well; Unity refuses to
        /// destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, [DefaultValue("false")] bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var root = go.transform.root.gameObject;
            SceneManagement.SceneManager.MoveToDontDestroy(root);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            var all = EngineLoop.FindObjects(type, includeInactive, true);
            return all.Count > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = EngineLoop.FindObjects(typeof(T), includeInactive, false);
            var arr = new T[list.Count];
            for (int i = 0; i < arr.Length; i++) arr[i] = (T)list[i];
            return arr;
        }
        public static Object[] FindObjectsOfType(Type type) => EngineLoop.FindObjects(type, false, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => EngineLoop.FindObjects(type, includeInactive, false).ToArray();
    }

    public class UnityException : SystemException
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public class MissingComponentException : SystemException
    {
        public MissingComponentException() { }
        public MissingComponentException(string message) : base(message) { }
    }

    public class UnassignedReferenceException : SystemException
    {
        public UnassignedReferenceException() { }
        public UnassignedReferenceException(string message) : base(message) { }
    }
}
