/*
 * Drives a FastSpriteRenderer from a Unity camera. Emit creates and configures a fresh renderer
 * for a sprite count. Unity's post-render callback draws that batch while the count is nonzero,
 * after setting the camera's orthographic size and clip planes and handing its view and projection
 * matrices to the renderer. CleanUp zeroes the count, which stops drawing but keeps the renderer.
 */
using UnityEngine;

namespace ME
{
    public class Engine : MonoBehaviour
    {
        public Camera camera;
        public Material material;
        public Material postMaterial;
        public float cameraClipSize = 1000.0f;
        public float depth = 200.0f;
        public float size = 768.0f;

        const RENDER_MODE mode = RENDER_MODE.RE_DIRECT;
        const bool blending = true;
        /// <summary>
        /// Sprite count from the last Emit; zero stops drawing in OnPostRender.
        /// </summary>
        uint count = 0;

        public FastSpriteRenderer drawer;
                
        public void Emit ( uint count )
        {         
            this.count = count;

            drawer = new FastSpriteRenderer();

            drawer.Free();
            if (!drawer.Initialize(this.count, mode))
            {
                Debug.LogError("Can't initialize Shroomz!");
                return;
            }

            drawer.SetDepth(depth);
            drawer.SetAtlas(material, material.mainTexture);
            drawer.ToggleBlending(blending);
        }

        /// <summary>
        /// Only width is used: e.g. width 1536 on a 1080x1920 screen gives half 768 and size
        /// 1080/1920*768 = 432.
        /// </summary>
        public void SetUISize ( float width, float height )
        {
            float half = width * 0.5f;
            size = (float)Screen.height / (float)Screen.width * half;
        }

        public void CleanUp()
        {
            count = 0;
        }

        public void OnPostRender ()
        {
            if ( count > 0 )
            {
                drawer.SetDepth(depth);
                camera.orthographicSize = size;
				camera.farClipPlane = cameraClipSize;
				camera.nearClipPlane = -cameraClipSize;

                Matrix4x4 view = camera.worldToCameraMatrix;
                Matrix4x4 proj = camera.projectionMatrix;

                drawer.Prepare(true);
	        	drawer.SetTransform(ref view, ref proj);
        
                drawer.Update(0);
                drawer.Update(1);

                drawer.Finish();
                drawer.Render(camera);
            }
        }
    }
}
