// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Camera: draws nothing, but converts between world, viewport and screen points with a real
// orthographic or perspective projection taken from its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {

        private float m_Aspect = -1f;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private Matrix4x4? m_WorldToCamera;
        private Matrix4x4? m_Projection;

        public float fieldOfView { get; set; } = 60f;
        // Serialized (as in Unity) so a prefab data file can give an orthographic camera.
        [SerializeField] private bool m_Orthographic;
        public bool orthographic { get { return this.m_Orthographic; } set { this.m_Orthographic = value; } }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height: Screen's (or the target texture's) unless set.</summary>
        public float aspect
        {
            get
            {
                if (this.m_Aspect > 0f) return this.m_Aspect;
                var h = this.pixelHeight;
                return h > 0 ? (float)this.pixelWidth / h : 1f;
            }
            set { this.m_Aspect = value; }
        }

        /// <summary>Normalized viewport rect on the target.</summary>
        public Rect rect { get { return this.m_Rect; } set { this.m_Rect = value; } }

        private float targetWidth { get { return this.targetTexture != null ? this.targetTexture.width : Screen.width; } }
        private float targetHeight { get { return this.targetTexture != null ? this.targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                float w = this.targetWidth, h = this.targetHeight;
                return new Rect(this.m_Rect.x * w, this.m_Rect.y * h, this.m_Rect.width * w, this.m_Rect.height * h);
            }
            set
            {
                float w = this.targetWidth, h = this.targetHeight;
                if (w > 0f && h > 0f) this.m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return Mathf.RoundToInt(this.pixelRect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(this.pixelRect.height); } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                var all = Object.FindObjectsOfType<Camera>();
                for (int i = 0; i < all.Length; i++)
                {
                    var c = all[i];
                    if (c != null && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>The camera rendering right now: none, the stand-in never renders.</summary>
        public static Camera current { get { return null; } }

        /// <summary>
        /// Draws nothing in this stub; Unity's Render draws the camera's view into its target
        /// texture or onto the screen.
        /// </summary>
        public void Render() { }

        // ---- matrices (Unity's conventions: camera space looks down -z) ----

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (this.m_WorldToCamera.HasValue) return this.m_WorldToCamera.Value;
                var inv = Matrix4x4.TRS(this.transform.position, this.transform.rotation, Vector3.one).inverse;
                // flip z: negate the third row
                inv.m20 = -inv.m20; inv.m21 = -inv.m21; inv.m22 = -inv.m22; inv.m23 = -inv.m23;
                return inv;
            }
            set { this.m_WorldToCamera = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (this.m_Projection.HasValue) return this.m_Projection.Value;
                var m = new Matrix4x4();
                float n = this.nearClipPlane, f = this.farClipPlane, a = this.aspect;
                if (this.orthographic)
                {
                    float s = this.orthographicSize;
                    m.m00 = 1f / (s * a);
                    m.m11 = 1f / s;
                    m.m22 = -2f / (f - n);
                    m.m23 = -(f + n) / (f - n);
                    m.m33 = 1f;
                }
                else
                {
                    float t = 1f / Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = t / a;
                    m.m11 = t;
                    m.m22 = -(f + n) / (f - n);
                    m.m23 = -2f * f * n / (f - n);
                    m.m32 = -1f;
                }
                return m;
            }
            set { this.m_Projection = value; }
        }

        // ---- point conversions ----

        // A world point in the camera's own frame (x right, y up, z forward = distance).
        private Vector3 ToCameraLocal(Vector3 world)
        {
            if (this.m_WorldToCamera.HasValue)
            {
                var p = this.m_WorldToCamera.Value.MultiplyPoint3x4(world);
                return new Vector3(p.x, p.y, -p.z);
            }
            return Quaternion.Inverse(this.transform.rotation) * (world - this.transform.position);
        }

        private Vector3 FromCameraLocal(Vector3 local)
        {
            if (this.m_WorldToCamera.HasValue)
                return this.m_WorldToCamera.Value.inverse.MultiplyPoint3x4(new Vector3(local.x, local.y, -local.z));
            return this.transform.position + this.transform.rotation * local;
        }

        // Half the height of the view at the given distance.
        private float HalfHeightAt(float distance)
        {
            if (this.orthographic) return this.orthographicSize;
            return distance * Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = this.ToCameraLocal(position);
            float hh = this.HalfHeightAt(local.z);
            if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
            float hw = hh * this.aspect;
            return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = this.HalfHeightAt(position.z);
            float hw = hh * this.aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return this.FromCameraLocal(local);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = this.pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = this.pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f,
                               r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return this.ViewportToScreenPoint(this.WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var near = this.ViewportToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane));
            if (this.orthographic) return new Ray(near, this.transform.rotation * Vector3.forward);
            return new Ray(near, near - this.transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return this.ViewportPointToRay(this.ScreenToViewportPoint(position));
        }
    }
}
