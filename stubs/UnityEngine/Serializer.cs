// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// The reflection serializer shared by Instantiate, Resources (the data files) and JsonUtility, with Unity's field rules:
// public or [SerializeField] instance fields, not [NonSerialized], not readonly, of a serializable type
// (primitives, enums, strings, UnityEngine.Object references, [Serializable] classes and structs, arrays and List<T> of them).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> serializedCache = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, FieldInfo[]> copyCache = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<string, Type> typeCache = new ConcurrentDictionary<string, Type>();
        static readonly HashSet<Type> stopTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(object), typeof(ValueType) };
        static readonly HashSet<string> engineNamespaces = new HashSet<string> { "UnityEngine", "UnityEngine.UI", "UnityEngine.EventSystems", "UnityEngine.Events", "UnityEngine.Rendering", "UnityEngine.Networking", "UnityEngine.SceneManagement", "UnityEngine.SocialPlatforms", "UnityEngine.SocialPlatforms.GameCenter", "UnityEngine.Purchasing", "UnityEngine.Audio", "TMPro" };

        /// <summary>Types of the engine itself (Unity keeps all their state when it copies them).</summary>
        internal static bool IsEngineType(Type t) => t.Namespace != null && engineNamespaces.Contains(t.Namespace);

        // ---------------- field rules ----------------

        internal static FieldInfo[] SerializedFields(Type type) => serializedCache.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var x = t; x != null && !stopTypes.Contains(x); x = x.BaseType) chain.Add(x);
            chain.Reverse();
            foreach (var level in chain)
                foreach (var f in level.GetFields(InstanceFields))
                    if (IsSerializedField(f)) list.Add(f);
            return list.ToArray();
        });

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            bool reference = f.IsDefined(typeof(SerializeReference), false);
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !reference) return false;
            return reference ? !f.FieldType.IsValueType || IsSerializableType(f.FieldType) : IsSerializableType(f.FieldType);
        }

        /// <summary>What Instantiate copies: the serialized fields, and every field of the engine's own types.</summary>
        internal static FieldInfo[] CopyableFields(Type type) => copyCache.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            for (var x = t; x != null && !stopTypes.Contains(x); x = x.BaseType)
                foreach (var f in x.GetFields(InstanceFields))
                {
                    if (IsEngineType(x))
                    {
                        if (!f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                    }
                    else if (IsSerializedField(f)) list.Add(f);
                }
            return list.ToArray();
        });

        internal static bool IsSerializableType(Type t)
        {
            if (IsLeafSerializable(t)) return true;
            Type elem = ElementType(t);
            return elem != null && IsLeafSerializable(elem);
        }

        static bool IsLeafSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            return IsSerializableCustom(t);
        }

        internal static bool IsSerializableCustom(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsInterface || t.IsAbstract || t.ContainsGenericParameters) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>The element type of an array or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // ---------------- creation ----------------

        internal static object CreateObject(Type t)
        {
            try
            {
                if (t.IsValueType) return Activator.CreateInstance(t);
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    return Activator.CreateInstance(t, true);
                return RuntimeHelpers.GetUninitializedObject(t);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (Exception e) when (e is MissingMethodException || e is MemberAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Debug.LogError("Cannot create an instance of " + t.FullName + ": " + e.Message);
                return null;
            }
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return typeCache.GetOrAdd(name, n =>
            {
                var t = typeof(Object).Assembly.GetType(n) ?? Type.GetType(n);
                if (t != null) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = asm.GetType(n);
                    if (t != null) return t;
                }
                // "Outer.Inner" for a nested type, or a bare class name
                foreach (var asm in new[] { typeof(Object).Assembly })
                    foreach (var x in SafeTypes(asm))
                        if (x.FullName.Replace('+', '.') == n || (!n.Contains(".") && x.Name == n)) return x;
                return null;
            });
        }

        static Type[] SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
        }

        // ---------------- defaults and blank parts ----------------

        /// <summary>
        /// Gives a freshly created object what Unity's deserializer would: "" for null strings, empty arrays and lists,
        /// new instances of [Serializable] classes; and, where owner is a component, a blank child object holding the
        /// component (or the GameObject) of each still-null field of a Component or GameObject type, unless that type
        /// is already on the chain of blanks above or the field is [HideInInspector] (set at run time, not in a prefab).
        /// </summary>
        internal static void FillDefaults(object target, Component owner, List<Type> chain, int depth = 0)
        {
            if (target == null || depth > 7) return;
            if (owner != null && chain == null) chain = new List<Type> { owner.GetType() };
            foreach (var f in SerializedFields(target.GetType()))
            {
                var ft = f.FieldType;
                object v;
                try { v = f.GetValue(target); } catch { continue; }
                if (v != null)
                {
                    if (!ft.IsValueType && IsSerializableCustom(ft) && !(v is Object)) FillDefaults(v, owner, chain, depth + 1);
                    else if (v is IList items && ElementType(ft) is Type et && !et.IsValueType && IsSerializableCustom(et))
                        foreach (var item in items) FillDefaults(item, owner, chain, depth + 1);
                    continue;
                }
                object fill = null;
                if (ft == typeof(string)) fill = "";
                else if (ft.IsArray) fill = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ElementType(ft) != null) fill = Activator.CreateInstance(ft);
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    // A [HideInInspector] reference is set at run time, never in a prefab: it stays null; so does one the prefab sets to None.
                    if (owner != null && !f.IsDefined(typeof(HideInInspector), true) && !(target == owner && owner.__none != null && owner.__none.Contains(f.Name))) fill = Blank(owner, f.Name, ft, chain);
                }
                else if (IsSerializableCustom(ft) && !f.IsDefined(typeof(SerializeReference), false))
                {
                    fill = CreateObject(ft);
                    FillDefaults(fill, owner, chain, depth + 1);
                }
                if (fill != null)
                {
                    try { f.SetValue(target, fill); } catch { }
                }
            }
        }

        static Object Blank(Component owner, string fieldName, Type ft, List<Type> chain)
        {
            if (owner.__go == null || ft.IsAbstract || ft.IsInterface || ft.ContainsGenericParameters || chain.Count > 12) return null;
            bool isGo = ft == typeof(GameObject);
            if (!isGo && !typeof(Component).IsAssignableFrom(ft)) return null;
            if (!isGo && chain.Contains(ft)) return null;
            var parent = owner.__go;
            if (parent.__isAsset) EngineLoop.assetDepth++;
            GameObject child;
            try { child = new GameObject(fieldName); }
            finally { if (parent.__isAsset) EngineLoop.assetDepth--; }
            child.__transform.__parent = parent.__transform;
            parent.__transform.__children.Add(child.__transform);
            child.__scene = parent.__scene;
            if (isGo) return child;
            if (typeof(Transform).IsAssignableFrom(ft)) return child.__transform;
            var next = new List<Type>(chain) { ft };
            return child.AddComponentInternal(ft, next);
        }

        // ---------------- copying (Instantiate) ----------------

        internal static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            int savedAssetDepth = EngineLoop.assetDepth;
            EngineLoop.assetDepth = 0;
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            try { root = CloneObject(src, null, map, pairs); }
            finally { EngineLoop.assetDepth = savedAssetDepth; }
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            foreach (var p in pairs) FillDefaults(p.Value, p.Value, null);
            return root;
        }

        static GameObject CloneObject(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var d = new GameObject(s.__name);
            d.__activeSelf = s.__activeSelf;
            d.tag = s.tag;
            d.layer = s.layer;
            d.hideFlags = s.hideFlags;
            map[s] = d;
            map[s.__transform] = d.__transform;
            var st = (RectTransform)s.__transform;
            var dt = (RectTransform)d.__transform;
            dt.__localPosition = st.__localPosition;
            dt.__localRotation = st.__localRotation;
            dt.__localScale = st.__localScale;
            dt.__anchorMin = st.__anchorMin;
            dt.__anchorMax = st.__anchorMax;
            dt.__anchoredPosition = st.__anchoredPosition;
            dt.__sizeDelta = st.__sizeDelta;
            dt.__pivot = st.__pivot;
            if (parent != null)
            {
                dt.__parent = parent;
                parent.__children.Add(dt);
                d.__scene = parent.__go.__scene;
            }
            foreach (var comp in s.__components.ToArray())
            {
                if (comp is Transform || !comp.IsAlive) continue;
                var c = (Component)CreateObject(comp.GetType());
                if (c == null) continue;
                if (c is Behaviour b) b.__enabled = ((Behaviour)comp).__enabled;
                c.hideFlags = comp.hideFlags;
                c.__none = comp.__none;
                d.AttachComponent(c);
                map[comp] = c;
                pairs.Add(new KeyValuePair<Component, Component>(comp, c));
            }
            foreach (var child in s.__transform.__children.ToArray())
                if (child.IsAlive) CloneObject(child.__go, dt, map, pairs);
            return d;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyableFields(src.GetType()))
            {
                try { f.SetValue(dst, CloneValue(f.GetValue(src), map, 0)); }
                catch (Exception) { }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type) return v;
            if (depth > 10) return v;
            if (v is Array arr && t.GetArrayRank() == 1)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (ElementType(t) != null)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (t.IsValueType)
            {
                if (IsPlainStruct(t)) return v;
                var copy = RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            if (IsSerializableCustom(t) || IsEngineType(t) && t.IsSerializable)
            {
                var copy = CreateObject(t);
                if (copy == null) return v;
                foreach (var f in CopyableFields(t))
                    f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        static readonly ConcurrentDictionary<Type, bool> plainStructs = new ConcurrentDictionary<Type, bool>();
        static bool IsPlainStruct(Type t) => plainStructs.GetOrAdd(t, x =>
            x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != x && IsPlainStruct(f.FieldType))));

        // ---------------- JSON: reading ----------------

        internal static readonly JsonDocumentOptions DocOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 256 };

        /// <summary>Where a data file is read: the prefab being built (for "#path" references) and the file's own path.</summary>
        internal sealed class ReadContext
        {
            public GameObject prefabRoot;
            public string path;
        }

        internal static object FromJson(JsonElement e, Type t, ReadContext ctx)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadObjectRef(e, t, ctx);
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True) return true;
                if (e.ValueKind == JsonValueKind.False) return false;
                if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
                return string.Equals(e.GetString(), "true", StringComparison.OrdinalIgnoreCase);
            }
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, e.GetInt64());
                var s = e.GetString();
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) return Enum.ToObject(t, n);
                try { return Enum.Parse(t, s, true); }
                catch (ArgumentException) { Debug.LogWarning("Unknown value '" + s + "' of " + t.Name + (ctx?.path != null ? " in " + ctx.path : "")); return Activator.CreateInstance(t); }
            }
            if (t.IsPrimitive) return ReadNumber(e, t);
            if (t == typeof(decimal)) return e.ValueKind == JsonValueKind.Number ? e.GetDecimal() : decimal.Parse(e.GetString(), CultureInfo.InvariantCulture);
            if (t == typeof(Rect) && e.ValueKind == JsonValueKind.Object)
                return new Rect(Num(e, "x", "m_XMin"), Num(e, "y", "m_YMin"), Num(e, "width", "m_Width"), Num(e, "height", "m_Height"));
            if (t == typeof(Bounds) && e.ValueKind == JsonValueKind.Object)
            {
                var center = Prop(e, "center", "m_Center") is JsonElement c ? (Vector3)FromJson(c, typeof(Vector3), ctx) : Vector3.zero;
                if (Prop(e, "size") is JsonElement sz) return new Bounds(center, (Vector3)FromJson(sz, typeof(Vector3), ctx));
                var ext = Prop(e, "extents", "m_Extents") is JsonElement ex ? (Vector3)FromJson(ex, typeof(Vector3), ctx) : Vector3.zero;
                return new Bounds(center, ext * 2f);
            }
            if (t == typeof(LayerMask))
                return (LayerMask)(e.ValueKind == JsonValueKind.Number ? e.GetInt32() : (int)Num(e, "value", "m_Mask"));
            var elem = ElementType(t);
            if (elem != null)
            {
                var items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var item in e.EnumerateArray()) items.Add(FromJson(item, elem, ctx));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var type = t;
            if (e.TryGetProperty("$type", out var te) && te.ValueKind == JsonValueKind.String)
            {
                var named = FindType(te.GetString());
                if (named != null && t.IsAssignableFrom(named)) type = named;
                else Debug.LogWarning("Unknown or unfitting $type '" + te.GetString() + "' for " + t.Name + (ctx?.path != null ? " in " + ctx.path : ""));
            }
            if (type.IsAbstract || type.IsInterface) return null;
            var inst = CreateObject(type);
            if (inst == null) return null;
            Populate(inst, e, ctx);
            return inst;
        }

        static object ReadNumber(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.String)
            {
                var s = e.GetString();
                if (t == typeof(float) || t == typeof(double))
                {
                    double d = s == "Infinity" ? double.PositiveInfinity : s == "-Infinity" ? double.NegativeInfinity : s == "NaN" ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture);
                    return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                }
                if (t == typeof(char)) return s.Length > 0 ? s[0] : '\0';
                return Convert.ChangeType(decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            }
            if (e.ValueKind == JsonValueKind.True) return Convert.ChangeType(1, t);
            if (e.ValueKind == JsonValueKind.False) return Convert.ChangeType(0, t);
            if (t == typeof(float)) return (float)e.GetDouble();
            if (t == typeof(double)) return e.GetDouble();
            if (t == typeof(long)) return e.TryGetInt64(out var l) ? l : (long)e.GetDouble();
            if (t == typeof(ulong)) return e.TryGetUInt64(out var ul) ? ul : (ulong)e.GetDouble();
            if (t == typeof(char)) return (char)e.GetInt32();
            if (e.TryGetInt64(out var n)) return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
            return Convert.ChangeType(Math.Round(e.GetDouble()), t, CultureInfo.InvariantCulture);
        }

        static JsonElement? Prop(JsonElement e, params string[] names)
        {
            foreach (var n in names) if (e.TryGetProperty(n, out var v)) return v;
            return null;
        }

        static float Num(JsonElement e, params string[] names) => Prop(e, names) is JsonElement v ? (float)ReadNumber(v, typeof(float)) : 0f;

        /// <summary>Sets the serialized fields of target from a JSON object (unknown keys are ignored, missing fields keep their values).</summary>
        internal static void Populate(object target, JsonElement e, ReadContext ctx)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var v = FindProperty(e, f);
                if (v == null) continue;
                if (v.Value.ValueKind == JsonValueKind.Null && target is Component none && typeof(Object).IsAssignableFrom(f.FieldType)) (none.__none ??= new HashSet<string>()).Add(f.Name);
                try { f.SetValue(target, FromJson(v.Value, f.FieldType, ctx)); }
                catch (Exception ex) when (!(ex is OutOfMemoryException))
                {
                    Debug.LogWarning("Field " + target.GetType().Name + "." + f.Name + (ctx?.path != null ? " in " + ctx.path : "") + ": " + ex.Message);
                }
            }
            if (target is Object uo && !(target is Component) && e.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String && FindField(target.GetType(), "name") == null)
                uo.name = n.GetString();
            if (target is Behaviour b && e.TryGetProperty("enabled", out var en) && (en.ValueKind == JsonValueKind.True || en.ValueKind == JsonValueKind.False))
                b.__enabled = en.GetBoolean();
        }

        static FieldInfo FindField(Type t, string name)
        {
            foreach (var f in SerializedFields(t)) if (f.Name == name) return f;
            return null;
        }

        static JsonElement? FindProperty(JsonElement e, FieldInfo f)
        {
            if (e.TryGetProperty(f.Name, out var v)) return v;
            foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                if (e.TryGetProperty(a.oldName, out v)) return v;
            // This stub also matches a key without the "m_" or leading underscores, or with its
            // first letter lowercased, or in any letter case; Unity's JsonUtility matches only the
            // exact field name (or a FormerlySerializedAs name).
            string bare = f.Name;
            if (bare.StartsWith("m_")) bare = bare.Substring(2);
            else if (bare.StartsWith("<") && bare.Contains(">k__BackingField")) bare = bare.Substring(1, bare.IndexOf('>') - 1);
            bare = bare.TrimStart('_');
            if (bare.Length > 0 && bare != f.Name)
            {
                if (e.TryGetProperty(bare, out v)) return v;
                var lower = char.ToLowerInvariant(bare[0]) + bare.Substring(1);
                if (e.TryGetProperty(lower, out v)) return v;
            }
            foreach (var p in e.EnumerateObject())
                if (string.Equals(p.Name, f.Name, StringComparison.OrdinalIgnoreCase) || string.Equals(p.Name, bare, StringComparison.OrdinalIgnoreCase)) return p.Value;
            return null;
        }

        static Object ReadObjectRef(JsonElement e, Type t, ReadContext ctx)
        {
            if (e.ValueKind == JsonValueKind.String) return ResolveRef(e.GetString(), t, ctx);
            if (e.ValueKind != JsonValueKind.Object) return null;
            if (e.TryGetProperty("$ref", out var r) && r.ValueKind == JsonValueKind.String) return ResolveRef(r.GetString(), t, ctx);
            if (e.TryGetProperty("instanceID", out var id) && id.ValueKind == JsonValueKind.Number)
            {
                int wanted = id.GetInt32();
                if (wanted == 0) return null;
                foreach (var go in EngineLoop.AllGameObjects())
                {
                    if (go.InstanceID == wanted) return go;
                    foreach (var c in go.__components) if (c.InstanceID == wanted) return c;
                }
                foreach (var a in EngineLoop.Assets()) if (a.InstanceID == wanted) return a;
                return null;
            }
            if (e.TryGetProperty("$type", out var te) && te.ValueKind == JsonValueKind.String)
            {
                var type = FindType(te.GetString());
                if (type == null || !t.IsAssignableFrom(type) && !(type == typeof(GameObject) && typeof(Component).IsAssignableFrom(t)))
                {
                    Debug.LogWarning("Unknown or unfitting $type '" + te.GetString() + "' for " + t.Name + (ctx?.path != null ? " in " + ctx.path : ""));
                    return null;
                }
                var obj = Resources.BuildAsset(e, type, ctx?.path, null);
                if (obj is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
                return obj;
            }
            return null;
        }

        static Object ResolveRef(string path, Type t, ReadContext ctx)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("#"))
            {
                var root = ctx?.prefabRoot;
                if (root == null) return null;
                var rel = path.Substring(1).Trim('/');
                var tr = rel.Length == 0 ? root.transform : root.transform.Find(rel);
                if (tr == null) { Debug.LogWarning("No object '" + rel + "' in prefab " + ctx.path); return null; }
                if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
                return tr.gameObject.GetComponent(t);
            }
            if (path.StartsWith("Resources/")) path = path.Substring("Resources/".Length);
            return Resources.LoadForReference(path, t);
        }

        // ---------------- JSON: writing ----------------

        internal static void Write(Utf8JsonWriter w, object v, Type declared, int depth = 0)
        {
            if (depth > 10) { w.WriteNullValue(); return; }
            var t = v?.GetType() ?? declared;
            if (typeof(Object).IsAssignableFrom(declared))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.InstanceID : 0);
                w.WriteEndObject();
                return;
            }
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
            if (t == typeof(double)) { var d = (double)v; if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (v is Rect r)
            {
                w.WriteStartObject();
                w.WritePropertyName("x"); WriteFloat(w, r.x);
                w.WritePropertyName("y"); WriteFloat(w, r.y);
                w.WritePropertyName("width"); WriteFloat(w, r.width);
                w.WritePropertyName("height"); WriteFloat(w, r.height);
                w.WriteEndObject();
                return;
            }
            if (v is Bounds b)
            {
                w.WriteStartObject();
                w.WritePropertyName("center"); Write(w, b.center, typeof(Vector3), depth + 1);
                w.WritePropertyName("extents"); Write(w, b.extents, typeof(Vector3), depth + 1);
                w.WriteEndObject();
                return;
            }
            var elem = ElementType(declared) ?? ElementType(t);
            if (elem != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) Write(w, item, elem, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null)
            {
                if (IsSerializableCustom(declared)) v = CreateObject(declared);
                if (v == null) { w.WriteStartObject(); w.WriteEndObject(); return; }
                t = v.GetType();
            }
            w.WriteStartObject();
            foreach (var f in SerializedFields(t))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(v), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) { w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture)); return; }
            w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture), true);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (obj is Object o && !o) return "";
            var t = obj.GetType();
            if (t.IsPrimitive || obj is string || t.IsArray || obj is IList) return "{}";
            using (var ms = new System.IO.MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (var f in Serializer.SerializedFields(t))
                    {
                        w.WritePropertyName(f.Name);
                        Serializer.Write(w, f.GetValue(obj), f.FieldType);
                    }
                    w.WriteEndObject();
                }
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Serializer.CreateObject(type);
            Overwrite(json, obj);
            return obj;
        }

        static void Overwrite(string json, object target)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, Serializer.DocOptions); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Serializer.Populate(target, doc.RootElement, null);
            }
        }
    }
}
