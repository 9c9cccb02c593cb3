// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Resources over plain data files, TextAsset and ResourceRequest.
// Resources.Load("A/B") reads <Resources>/A/B.<ext> (the folder: EngineLoop.resourcesPath, else "Resources" next to
// Game.dll, else src/Resources found upwards from the working directory). A .json file whose top object has "$type" is
// an asset of that type (ScriptableObject, prefab GameObject, ...); any other file is a TextAsset. Assets are created
// once and cached per path. Art that no file describes (sprites, textures, audio, materials, prefabs...) loads as a
// blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, List<string>> index;
        static string indexRoot;
        static string foundRoot;
        static readonly string[] preferredExtensions = { ".json", ".asset", ".prefab", ".txt", ".bytes", ".xml", ".csv" };

        /// <summary>The folder Resources reads.</summary>
        internal static string Root
        {
            get
            {
                if (!string.IsNullOrEmpty(EngineLoop.resourcesPath)) return EngineLoop.resourcesPath;
                if (foundRoot != null) return foundRoot;
                var candidates = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
                var asmDir = Path.GetDirectoryName(typeof(Object).Assembly.Location);
                if (!string.IsNullOrEmpty(asmDir)) candidates.Add(Path.Combine(asmDir, "Resources"));
                for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                    candidates.Add(Path.Combine(dir.FullName, "src", "Resources"));
                foundRoot = candidates.FirstOrDefault(Directory.Exists) ?? candidates[0];
                return foundRoot;
            }
        }

        internal static void ClearCache()
        {
            lock (gate)
            {
                cache.Clear();
                index = null;
                indexRoot = null;
                foundRoot = null;
            }
        }

        static string Normalize(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim().Trim('/');
            while (path.Contains("//")) path = path.Replace("//", "/");
            return path;
        }

        static Dictionary<string, List<string>> Index
        {
            get
            {
                var root = Root;
                if (index != null && indexRoot == root) return index;
                if (indexRoot != null && indexRoot != root) cache.Clear();
                indexRoot = root;
                var idx = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(root))
                    foreach (var file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                    {
                        if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        var rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                        var ext = Path.GetExtension(rel);
                        var key = ext.Length > 0 ? rel.Substring(0, rel.Length - ext.Length) : rel;
                        if (!idx.TryGetValue(key, out var list)) idx[key] = list = new List<string>();
                        list.Add(file);
                    }
                foreach (var list in idx.Values)
                    list.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
                return index = idx;
            }
        }

        static int Rank(string file)
        {
            int i = Array.IndexOf(preferredExtensions, Path.GetExtension(file).ToLowerInvariant());
            return i < 0 ? preferredExtensions.Length : i;
        }

        static string FindFile(string path)
        {
            if (Index.TryGetValue(path, out var files)) return files[0];
            var full = Path.Combine(Root, path);
            return File.Exists(full) ? full : null;
        }

        // ---------------- Load ----------------

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance) => LoadAsset(Normalize(path), systemTypeInstance ?? typeof(Object), false);

        /// <summary>A data file's {"$ref": path}: the asset, or a blank placeholder of the field's type when nothing is there.</summary>
        internal static Object LoadForReference(string path, Type type) => LoadAsset(Normalize(path), type, true);

        static Object LoadAsset(string path, Type type, bool placeholderForAnyType)
        {
            lock (gate)
            {
                var file = FindFile(path);
                if (file != null)
                {
                    if (type == typeof(TextAsset)) return LoadText(path, file);
                    var asset = LoadFile(path, file);
                    var fitting = Fit(asset, type);
                    if (fitting != null) return fitting;
                }
                // Unity returns null when nothing is at the path; here art types, and any concrete
                // type asked for through a reference, get a blank placeholder instead.
                if (IsArtType(type) || placeholderForAnyType && !type.IsAbstract && type != typeof(Object) && type != typeof(TextAsset))
                    return Placeholder(path, type);
                return null;
            }
        }

        static Object Fit(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            return null;
        }

        /// <summary>Art and prefabs: what a missing file stands for as a blank placeholder (not data, not text).</summary>
        static bool IsArtType(Type t)
            => t != typeof(Object) && !t.IsAbstract && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(TextAsset) && typeof(Object).IsAssignableFrom(t);

        static TextAsset LoadText(string path, string file)
        {
            var key = "text:" + path;
            if (cache.TryGetValue(key, out var cached) && cached) return (TextAsset)cached;
            var ta = new TextAsset(File.ReadAllBytes(file)) { __name = Path.GetFileName(path), __isAsset = true };
            cache[key] = ta;
            EngineLoop.RegisterAsset(ta);
            return ta;
        }

        static Object LoadFile(string path, string file)
        {
            var key = "asset:" + path;
            if (cache.TryGetValue(key, out var cached) && cached) return cached;
            if (Path.GetExtension(file).Equals(".json", StringComparison.OrdinalIgnoreCase))
            {
                var bytes = File.ReadAllBytes(file);
                JsonDocument doc = null;
                try { doc = JsonDocument.Parse(bytes, Serializer.DocOptions); }
                catch (JsonException e) { Debug.LogWarning("Resources: " + path + " is not valid JSON (" + e.Message + "); loaded as text."); }
                if (doc != null)
                    using (doc)
                    {
                        var rootEl = doc.RootElement;
                        if (rootEl.ValueKind == JsonValueKind.Object && rootEl.TryGetProperty("$type", out var te) && te.ValueKind == JsonValueKind.String)
                        {
                            var type = Serializer.FindType(te.GetString());
                            if (type == null || !typeof(Object).IsAssignableFrom(type))
                            {
                                Debug.LogError("Resources: unknown asset type '" + te.GetString() + "' in " + path);
                                return null;
                            }
                            return BuildAsset(rootEl, type, path, o => cache[key] = o);
                        }
                    }
            }
            return LoadText(path, file);
        }

        /// <summary>Creates an asset of the given type from its JSON object (registering it first through early, so references back to it resolve).</summary>
        internal static Object BuildAsset(JsonElement e, Type type, string path, Action<Object> early)
        {
            string name = e.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String ? n.GetString() : Path.GetFileName(path ?? type.Name);
            var ctx = new Serializer.ReadContext { path = path };
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = BuildPrefab(e, type, name, ctx, early);
                return go;
            }
            var obj = (Object)Serializer.CreateObject(type);
            if (obj == null) return null;
            obj.__name = name;
            obj.__isAsset = true;
            early?.Invoke(obj);
            Serializer.Populate(obj, e, ctx);
            if (obj is ScriptableObject so)
            {
                Serializer.FillDefaults(so, null, null);
                ScriptableObject.Register(so);
            }
            else EngineLoop.RegisterAsset(obj);
            return obj;
        }

        static GameObject BuildPrefab(JsonElement e, Type type, string name, Serializer.ReadContext ctx, Action<Object> early)
        {
            var parts = new List<KeyValuePair<Component, JsonElement>>();
            EngineLoop.assetDepth++;
            EngineLoop.BeginBuild();
            try
            {
                GameObject root;
                if (type == typeof(GameObject)) root = BuildObject(e, null, name, parts);
                else
                {
                    root = new GameObject(name);
                    var c = (Component)Serializer.CreateObject(type);
                    if (c != null) { root.AttachComponent(c); parts.Add(new KeyValuePair<Component, JsonElement>(c, e)); }
                }
                ctx.prefabRoot = root;
                early?.Invoke(root);
                foreach (var p in parts) Serializer.Populate(p.Key, p.Value, ctx);
                foreach (var p in parts) if (p.Key.IsAlive) Serializer.FillDefaults(p.Key, p.Key, null);
                return root;
            }
            finally
            {
                EngineLoop.EndBuild();
                EngineLoop.assetDepth--;
            }
        }

        static GameObject BuildObject(JsonElement e, Transform parent, string name, List<KeyValuePair<Component, JsonElement>> parts)
        {
            if (e.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String) name = n.GetString();
            var go = new GameObject(name ?? "GameObject");
            if (e.TryGetProperty("active", out var a) && a.ValueKind == JsonValueKind.False) go.__activeSelf = false;
            if (e.TryGetProperty("activeSelf", out a) && a.ValueKind == JsonValueKind.False) go.__activeSelf = false;
            if (e.TryGetProperty("tag", out var tag) && tag.ValueKind == JsonValueKind.String) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer) && layer.ValueKind == JsonValueKind.Number) go.layer = layer.GetInt32();
            if (parent != null)
            {
                go.__transform.__parent = parent;
                parent.__children.Add(go.__transform);
            }
            if (e.TryGetProperty("transform", out var tr)) ApplyTransform((RectTransform)go.__transform, tr);
            if (e.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
                foreach (var ce in comps.EnumerateArray())
                {
                    if (ce.ValueKind != JsonValueKind.Object || !ce.TryGetProperty("$type", out var te) || te.ValueKind != JsonValueKind.String) continue;
                    var type = Serializer.FindType(te.GetString());
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogWarning("Resources: unknown component type '" + te.GetString() + "' in prefab " + name);
                        continue;
                    }
                    if (typeof(Transform).IsAssignableFrom(type)) { ApplyTransform((RectTransform)go.__transform, ce); continue; }
                    var c = (Component)Serializer.CreateObject(type);
                    if (c == null) continue;
                    go.AttachComponent(c);
                    parts.Add(new KeyValuePair<Component, JsonElement>(c, ce));
                }
            if (e.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
                foreach (var ch in children.EnumerateArray())
                    if (ch.ValueKind == JsonValueKind.Object) BuildObject(ch, go.__transform, null, parts);
            return go;
        }

        static void ApplyTransform(RectTransform t, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            Vector2 V2(JsonElement x) => (Vector2)Serializer.FromJson(x, typeof(Vector2), null);
            Vector3 V3(JsonElement x) => (Vector3)Serializer.FromJson(x, typeof(Vector3), null);
            if (e.TryGetProperty("anchorMin", out var v)) t.__anchorMin = V2(v);
            if (e.TryGetProperty("anchorMax", out v)) t.__anchorMax = V2(v);
            if (e.TryGetProperty("pivot", out v)) t.__pivot = V2(v);
            if (e.TryGetProperty("sizeDelta", out v)) t.__sizeDelta = V2(v);
            if (e.TryGetProperty("localPosition", out v)) t.SetLocalPos(V3(v));
            if (e.TryGetProperty("anchoredPosition", out v)) t.__anchoredPosition = V2(v);
            if (e.TryGetProperty("localScale", out v)) t.__localScale = V3(v);
            if (e.TryGetProperty("localRotation", out v)) t.__localRotation = (Quaternion)Serializer.FromJson(v, typeof(Quaternion), null);
            if (e.TryGetProperty("localEulerAngles", out v)) t.__localRotation = Quaternion.Euler(V3(v));
        }

        static Object Placeholder(string path, Type type)
        {
            var key = "blank:" + type.FullName + ":" + path;
            if (cache.TryGetValue(key, out var cached) && cached) return Fit(cached, type);
            var name = Path.GetFileName(path);
            Object obj;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                EngineLoop.assetDepth++;
                EngineLoop.BeginBuild();
                try
                {
                    var go = new GameObject(name);
                    obj = go;
                    if (type != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(type))
                    {
                        var c = go.AddComponentInternal(type, null);
                        if (c == null) return null;
                    }
                }
                finally { EngineLoop.EndBuild(); EngineLoop.assetDepth--; }
                cache[key] = obj;
                return Fit(obj, type);
            }
            obj = (Object)Serializer.CreateObject(type);
            if (obj == null) return null;
            obj.__name = name;
            obj.__isAsset = true;
            cache[key] = obj;
            if (obj is ScriptableObject so)
            {
                Serializer.FillDefaults(so, null, null);
                ScriptableObject.Register(so);
            }
            else EngineLoop.RegisterAsset(obj);
            return obj;
        }

        // ---------------- LoadAll / async / unload ----------------

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            var result = new List<Object>();
            List<string> keys;
            lock (gate)
                keys = Index.Keys.Where(k => path.Length == 0 || k.Equals(path, StringComparison.OrdinalIgnoreCase) || k.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(k => k, StringComparer.OrdinalIgnoreCase).ToList();
            foreach (var k in keys)
            {
                var o = LoadAsset(k, type, false);
                if (o != null && type.IsInstanceOfType(o)) result.Add(o);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, inside this call, and only completion waits for a later
            // frame; Unity loads in the background.
            var request = new ResourceRequest { m_Asset = Load(path, type), m_Frame = Time.frameCount };
            request.Schedule();
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed here; the operation only completes on a later frame, unlike Unity,
            // which unloads assets no longer referenced.
            var op = new FrameOperation { frame = Time.frameCount };
            op.Schedule();
            return op;
        }

        sealed class FrameOperation : AsyncOperation
        {
            public int frame;
            internal override bool Poll() => Time.frameCount > frame;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal int m_Frame;
        public Object asset => m_Asset;
        internal override bool Poll() => Time.frameCount > m_Frame;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public override string ToString() => text;
    }
}
