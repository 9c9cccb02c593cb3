/*
 * Draws lines and grids in immediate-mode GUI code, either as GL line batches or as textured quads
 * that give lines a thickness. Both paths rely on Init, which creates a 1x1 texture and fetches
 * GUI's internal blit material through reflection on first use.
 */
using System.Reflection;
using UnityEngine;

namespace BRINOLIO.Tools {

    public class GUIExt {
        
        public static float width = 1f;
        public static Texture2D lineTex;
        public static Material blitMaterial;
        static private Rect lineRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// lineTex also serves as the initialized flag. The blit material comes from GUI's
        /// non-public static get_blitMaterial getter.
        /// </summary>
        public static void Init() {
            if (lineTex == null) {
				lineTex = new Texture2D(1, 1);
				blitMaterial = (Material)typeof( GUI ).GetMethod("get_blitMaterial", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }

        }

        /// <summary>
        /// Callers follow this with GLDrawLine calls and then GLEndDrawLines. Every two vertices
        /// form one line in the GUI.color that was current at begin.
        /// </summary>
        public static void GLBeginDrawLines() {
            Init();
            GL.Begin(GL.LINES);
            blitMaterial.SetPass(0);
            GL.Color(GUI.color);
        }

        public static void GLDrawLine(Vector2 pointA, Vector2 pointB) {
            GL.Vertex3(pointA.x, pointA.y, 0f);
            GL.Vertex3(pointB.x, pointB.y, 0f);
        }

        public static void GLEndDrawLines() {
            GL.End();
        }

        /// <summary>
        /// Maps the unit rect onto a quad along the segment. For example, A=(0,0), B=(10,0) and
        /// width 2 give d=(10,0), m=10, dx=0 and dy=2. A unit point (u,v) then lands at (10u,
        /// 2v-1), a band 10 long and 2 thick centred on the segment. Segments shorter than 0.001
        /// are skipped.
        /// </summary>
        public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width) {
            Init();
            Vector2 d = pointB - pointA;
            float m = Mathf.Sqrt(d.x * d.x + d.y * d.y);
            if (m < 0.001f) return;
            Texture2D lineTex = GUIExt.lineTex;
            Material blitMaterial = GUIExt.blitMaterial;
            float dx = width * d.y / m;
            float dy = width * d.x / m;
            Matrix4x4 matrix = Matrix4x4.identity;
            matrix.m00 = d.x;
            matrix.m01 = -dx;
            matrix.m03 = pointA.x + 0.5f * dx;
            matrix.m10 = d.y;
            matrix.m11 = dy;
            matrix.m13 = pointA.y - 0.5f * dy;
            GL.PushMatrix();
            GL.MultMatrix(matrix);
            Graphics.DrawTexture(lineRect, lineTex, lineRect, 0, 0, 0, 0, color, blitMaterial);
            GL.PopMatrix();
        }

        public static void DrawLine(Vector2 pointA, Vector2 pointB) {
            DrawLine(pointA, pointB, GUI.color, 1f);
        }

        /// <summary>
        /// Minor lines are drawn at alpha 0.3, then every mainEvery-th step at alpha 0.7, and
        /// GUI.color is restored afterwards.
        /// </summary>
        public static void DrawGrid(Vector2 stepInside, int mainEvery, Vector2 offset, Rect rect) {
            Color saveRenderingColor = GUI.color;
            var color = saveRenderingColor;
            color.a = 0.3f;
            GUI.color = color;
            GUIExt.DrawGrid(stepInside, offset, rect);
            color.a = 0.7f;
            GUI.color = color;
            GUIExt.DrawGrid(stepInside * mainEvery, offset, rect);
            GUI.color = saveRenderingColor;
        }

        public static void DrawGrid(Vector2 step) {
            GUIExt.DrawGrid(step, Vector2.zero, new Rect(0, 0, Screen.width, Screen.height));
        }

        /// <summary>
        /// Each line spans the whole screen. rect only sets where the loops start and stop, and
        /// offset shifts every line.
        /// </summary>
        public static void DrawGrid(Vector2 step, Vector2 offset, Rect rect) {
            Vector2 tillPoint = rect.size;
            for (float i = rect.min.x; i < tillPoint.x; i += step.x) GUIExt.DrawLine(new Vector2(i + offset.x, 0f), new Vector2(i + offset.x, (float)Screen.height));
            for (float j = rect.min.y; j < tillPoint.y; j += step.y) GUIExt.DrawLine(new Vector2(0f, j + offset.y), new Vector2((float)Screen.width, j + offset.y));
        }

    }

}
