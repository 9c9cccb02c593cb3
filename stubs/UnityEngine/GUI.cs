// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Immediate-mode GUI (OnGUI): nothing is drawn and nothing is clicked; the state set on it is kept,
// buttons report no click and text fields give their text back.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        private static Material s_BlitMaterial;

        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>The material GUI draws textures with: internal in Unity too (GUIExt takes it by reflection).</summary>
        internal static Material blitMaterial { get { return s_BlitMaterial ?? (s_BlitMaterial = new Material((Shader)null)); } }

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            var p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                         * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    /// <summary>The legacy GUI layer of a camera: it has nothing to hit.</summary>
    public sealed class GUILayer : Behaviour { }
}
