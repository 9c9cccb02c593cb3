// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Renderers, materials, shaders, meshes, fonts and the immediate drawing calls (GL, Graphics,
// Gizmos): they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_MaterialsInstanced;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Always false here, as nothing is drawn; in Unity it is true while any camera sees the
        /// renderer.
        /// </summary>
        public bool isVisible { get { return false; } }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>
        /// A zero-size box at the transform's position; Unity gives the world-space box around what
        /// the renderer draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(this.transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return this.m_Materials.Length > 0 ? this.m_Materials[0] : null; }
            set
            {
                if (this.m_Materials.Length == 0) this.m_Materials = new Material[1];
                this.m_Materials[0] = value;
                this.m_MaterialsInstanced = false;
            }
        }

        /// <summary>Like Unity, the first read gives this renderer its own copies of its materials.</summary>
        public Material material
        {
            get { this.Instance(); return this.m_Materials.Length > 0 ? this.m_Materials[0] : null; }
            set { this.sharedMaterial = value; this.m_MaterialsInstanced = true; }
        }

        private void Instance()
        {
            if (this.m_MaterialsInstanced) return;
            for (int i = 0; i < this.m_Materials.Length; i++)
                if (this.m_Materials[i] != null)
                {
                    var copy = new Material(this.m_Materials[i]);
                    copy.name = this.m_Materials[i].name + " (Instance)";
                    this.m_Materials[i] = copy;
                }
            this.m_MaterialsInstanced = true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (this.sprite == null) return base.bounds;
                var b = this.sprite.bounds;
                var s = this.transform.lossyScale;
                return new Bounds(this.transform.TransformPoint(b.center), Vector3.Scale(b.size, s));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();

        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetColors(Color start, Color end) { this.startColor = start; this.endColor = end; }

        public void SetPosition(int index, Vector3 position)
        {
            // The position list starts empty and nothing in this class adds to it, so every call
            // logs this error; in Unity the count is first set through positionCount.
            if (index < 0 || index >= this.m_Positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            this.m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return this.m_Positions[index]; }

    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        /// <summary>
        /// Does nothing here; in Unity it removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        internal Shader() { }

        public int maximumLOD { get; set; } = 600;
        /// <summary>
        /// Fixed at 2000 here; in Unity it comes from the shader's Queue tag.
        /// </summary>
        public int renderQueue { get { return 2000; } }

        /// <summary>A placeholder shader of that name (the same one for the same name).</summary>
        public static Shader Find(string name)
        {
            // Any name gives a shader here; Unity returns null when no shader of that name is
            // found.
            if (name == null) return null;
            lock (s_Found)
            {
                Shader s;
                if (!s_Found.TryGetValue(name, out s)) s_Found[name] = s = new Shader { name = name };
                return s;
            }
        }

        /// <summary>A stable id per property name for this run.</summary>
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name ?? string.Empty, out id)) s_Ids[name ?? string.Empty] = id = s_Ids.Count + 1;
                return id;
            }
        }

        private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
    }

    public class Material : Object
    {
        // Kept as lists of plain entries, so a copied material (Instantiate) gets its own.
        [Serializable] private sealed class Prop { public int id; public object value; }
        private List<Prop> m_Props = new List<Prop>();
        private List<string> m_Keywords = new List<string>();

        private void Set(int id, object value)
        {
            var p = this.m_Props.Find(x => x.id == id);
            if (p == null) this.m_Props.Add(new Prop { id = id, value = value });
            else p.value = value;
        }
        private int m_RenderQueue = -1;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException("source");
            this.shader = source.shader;
            this.name = source.name;
            this.CopyPropertiesFromMaterial(source);
        }

        // A blank placeholder (for missing art loaded through Resources).
        internal Material() { this.shader = Shader.Find("Standard"); }

        public Shader shader { get; set; }
        public int renderQueue { get { return this.m_RenderQueue >= 0 ? this.m_RenderQueue : (this.shader != null ? this.shader.renderQueue : 2000); } set { this.m_RenderQueue = value; } }

        public Color color { get { return this.GetColor("_Color"); } set { this.SetColor("_Color", value); } }
        public Texture mainTexture { get { return this.GetTexture("_MainTex"); } set { this.SetTexture("_MainTex", value); } }

        public string[] shaderKeywords
        {
            get { return this.m_Keywords.ToArray(); }
            set { this.m_Keywords.Clear(); if (value != null) foreach (var k in value) this.EnableKeyword(k); }
        }

        public void EnableKeyword(string keyword) { if (!this.m_Keywords.Contains(keyword)) this.m_Keywords.Add(keyword); }

        /// <summary>The stand-in's shaders declare every property.</summary>
        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }

        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException("mat");
            this.m_Props.Clear();
            foreach (var p in mat.m_Props) this.Set(p.id, p.value);
            this.shaderKeywords = mat.shaderKeywords;
        }

        private T Get<T>(int id, T fallback) { var p = this.m_Props.Find(x => x.id == id); return p != null && p.value is T ? (T)p.value : fallback; }

        public void SetFloat(string name, float value) { this.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { this.Set(nameID, value); }
        public float GetFloat(string name) { return this.Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return this.Get(nameID, 0f); }

        public void SetInt(string name, int value) { this.SetFloat(name, value); }
        public void SetInt(int nameID, int value) { this.SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)this.GetFloat(name); }
        public int GetInt(int nameID) { return (int)this.GetFloat(nameID); }

        public void SetColor(string name, Color value) { this.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { this.Set(nameID, value); }
        public Color GetColor(string name) { return this.GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return this.Get(nameID, nameID == Shader.PropertyToID("_Color") ? Color.white : new Color(0f, 0f, 0f, 0f)); }

        public void SetVector(string name, Vector4 value) { this.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { this.Set(nameID, value); }
        public Vector4 GetVector(string name) { return this.Get(Shader.PropertyToID(name), Vector4.zero); }
        public Vector4 GetVector(int nameID) { return this.Get(nameID, Vector4.zero); }

        public void SetMatrix(string name, Matrix4x4 value) { this.Set(Shader.PropertyToID(name), value); }
        public void SetMatrix(int nameID, Matrix4x4 value) { this.Set(nameID, value); }

        public void SetTexture(string name, Texture value) { this.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { this.Set(nameID, value); }
        public Texture GetTexture(string name) { return this.Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int nameID) { return this.Get<Texture>(nameID, null); }

    }

    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector4[] m_Tangents = new Vector4[0];
        private Vector2[] m_Uv = new Vector2[0];
        private Vector2[] m_Uv2 = new Vector2[0];
        private Color[] m_Colors = new Color[0];
        private List<int[]> m_Indices = new List<int[]> { new int[0] };
        private List<MeshTopology> m_Topology = new List<MeshTopology> { MeshTopology.Triangles };

        public Mesh() { }

        public Bounds bounds { get; set; }

        public Vector3[] vertices { get { return (Vector3[])this.m_Vertices.Clone(); } set { this.m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public Vector3[] normals { get { return (Vector3[])this.m_Normals.Clone(); } set { this.m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public Vector4[] tangents { get { return (Vector4[])this.m_Tangents.Clone(); } set { this.m_Tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; } }
        public Vector2[] uv { get { return (Vector2[])this.m_Uv.Clone(); } set { this.m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        public Vector2[] uv2 { get { return (Vector2[])this.m_Uv2.Clone(); } set { this.m_Uv2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        public Color[] colors { get { return (Color[])this.m_Colors.Clone(); } set { this.m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }

        public Color32[] colors32
        {
            get { var r = new Color32[this.m_Colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = this.m_Colors[i]; return r; }
            set { this.m_Colors = new Color[value != null ? value.Length : 0]; for (int i = 0; i < this.m_Colors.Length; i++) this.m_Colors[i] = value[i]; }
        }

        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                for (int i = 0; i < this.m_Indices.Count; i++) if (this.m_Topology[i] == MeshTopology.Triangles) all.AddRange(this.m_Indices[i]);
                return all.ToArray();
            }
            set { this.subMeshCount = 1; this.SetIndices(value, MeshTopology.Triangles, 0); }
        }

        public int vertexCount { get { return this.m_Vertices.Length; } }

        public int subMeshCount
        {
            get { return this.m_Indices.Count; }
            set
            {
                while (this.m_Indices.Count < value) { this.m_Indices.Add(new int[0]); this.m_Topology.Add(MeshTopology.Triangles); }
                while (this.m_Indices.Count > Math.Max(1, value)) { this.m_Indices.RemoveAt(this.m_Indices.Count - 1); this.m_Topology.RemoveAt(this.m_Topology.Count - 1); }
            }
        }

        public void Clear() { this.Clear(true); }

        /// <summary>
        /// keepVertexLayout is ignored and everything, bounds included, is reset; in Unity true
        /// keeps the vertex attribute layout.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            this.m_Vertices = new Vector3[0]; this.m_Normals = new Vector3[0]; this.m_Tangents = new Vector4[0];
            this.m_Uv = new Vector2[0]; this.m_Uv2 = new Vector2[0]; this.m_Colors = new Color[0];
            this.m_Indices = new List<int[]> { new int[0] };
            this.m_Topology = new List<MeshTopology> { MeshTopology.Triangles };
            this.bounds = new Bounds();
        }

        public void SetColors(List<Color> inColors) { this.m_Colors = inColors.ToArray(); }
        public void SetColors(List<Color32> inColors) { this.colors32 = inColors.ToArray(); }

        public void SetTriangles(int[] triangles, int submesh) { this.SetIndices(triangles, MeshTopology.Triangles, submesh); }
        public void SetTriangles(List<int> triangles, int submesh) { this.SetIndices(triangles.ToArray(), MeshTopology.Triangles, submesh); }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (submesh >= this.subMeshCount) this.subMeshCount = submesh + 1;
            this.m_Indices[submesh] = indices != null ? (int[])indices.Clone() : new int[0];
            this.m_Topology[submesh] = topology;
            this.RecalculateBounds();
        }

        public int[] GetIndices(int submesh) { return (int[])this.m_Indices[submesh].Clone(); }
        public MeshTopology GetTopology(int submesh) { return this.m_Topology[submesh]; }

        public void RecalculateBounds()
        {
            if (this.m_Vertices.Length == 0) { this.bounds = new Bounds(); return; }
            Vector3 min = this.m_Vertices[0], max = this.m_Vertices[0];
            foreach (var v in this.m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            this.bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Per-vertex normals averaged from the triangles that use the vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[this.m_Vertices.Length];
            var tris = this.triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                var face = Vector3.Cross(this.m_Vertices[b] - this.m_Vertices[a], this.m_Vertices[c] - this.m_Vertices[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            this.m_Normals = n;
        }

    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        [NonSerialized] private bool m_Instanced;

        public Mesh sharedMesh { get { return this.m_Mesh; } set { this.m_Mesh = value; this.m_Instanced = false; } }

        /// <summary>Like Unity, the first read gives this filter its own copy of a shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (this.m_Mesh == null) { this.m_Mesh = new Mesh(); this.m_Instanced = true; }
                else if (!this.m_Instanced)
                {
                    var src = this.m_Mesh;
                    var copy = new Mesh { name = src.name + " Instance", vertices = src.vertices, normals = src.normals, uv = src.uv, uv2 = src.uv2, colors = src.colors, tangents = src.tangents };
                    copy.subMeshCount = src.subMeshCount;
                    for (int i = 0; i < src.subMeshCount; i++) copy.SetIndices(src.GetIndices(i), src.GetTopology(i), i);
                    copy.bounds = src.bounds;
                    this.m_Mesh = copy;
                    this.m_Instanced = true;
                }
                return this.m_Mesh;
            }
            set { this.m_Mesh = value; this.m_Instanced = true; }
        }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material { get; set; }
        /// <summary>
        /// Fixed values here; in Unity these are read from the font itself.
        /// </summary>
        public int fontSize { get { return 16; } }
        public int lineHeight { get { return 18; } }

        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    /// <summary>Immediate-mode drawing: nothing is drawn; the matrix stack is kept.</summary>
    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1, LINE_STRIP = 2;

        private static readonly Stack<Matrix4x4> s_Stack = new Stack<Matrix4x4>();

        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void Flush() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
        public static void LoadPixelMatrix() { modelview = Matrix4x4.identity; }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { modelview = Matrix4x4.identity; }
        public static void MultMatrix(Matrix4x4 m) { modelview = modelview * m; }
        public static void PushMatrix() { s_Stack.Push(modelview); }
        public static void PopMatrix() { if (s_Stack.Count > 0) modelview = s_Stack.Pop(); }
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
        public static void IssuePluginEvent(int eventID) { }
    }

    /// <summary>Drawing through the graphics device: there is none; the calls do nothing visible.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat, int pass = -1) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    /// <summary>Editor gizmos: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
