/*
 * Drives the native sprite drawer for one camera. Emit creates and sizes a FastSpriteRenderer.
 * During Update, registered FSRSpriteAnimation components advance and write new transforms and
 * colors into their FSRSpriteRenderer targets. In OnPostRender, each registered FSRSpriteRenderer
 * appends its sprite through AddData, and Render then uploads the buffer and draws every layer.
 * Most setters forward to the drawer only once Emit has created it, so they do nothing before
 * that.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME {
    public class FSREngineRenderer : MonoBehaviour {

        /// <summary>
        /// The near and far clip planes are set to minus and plus this value in Render.
        /// </summary>
        public float cameraClipSize = 1000f;

        public uint maxCount = 2000;

        public float depth = 200f;

        /// <summary>
        /// The camera is used both for the clip planes and matrices in Render and for the
        /// orthographic size set by SetUISize.
        /// </summary>
        public new Camera camera;

        public RENDER_MODE mode = RENDER_MODE.RE_DYNAMIC;

        public bool blending = true;

        public Texture tex;

        /// <summary>
        /// Render calls the drawer's Update once for each layer index, from 0 to layersCount minus
        /// 1.
        /// </summary>
        public uint layersCount = 2;

        /// <summary>
        /// Sprite capacity passed to the drawer by Emit; Render skips drawing while it is 0, for
        /// example after CleanUp.
        /// </summary>
        public uint count;

        public float scaleFactor = 1f;

        private FastSpriteRenderer drawer;
        private List<FSRSpriteRenderer> renderers = new List<FSRSpriteRenderer>();
        private List<FSRSpriteAnimation> animations = new List<FSRSpriteAnimation>();

        /// <summary>
        /// Reapplies the blending and scale settings edited in the Inspector; the drawer's null
        /// checks make both calls do nothing before Emit.
        /// </summary>
        public void OnValidate() {

            if (this.drawer == null) this.Start();
            this.UpdateBlending();
            this.SetScaleFactor(this.scaleFactor);

        }

        public void Start() {
            
        }

        public void OnDestroy() {
            this.renderers.Clear();
            this.animations.Clear();
        }

        /// <summary>
        /// A renderer that is already registered is not added again, so it is drawn only once per
        /// frame.
        /// </summary>
        public void Register(FSRSpriteRenderer renderer) {

            if (this.renderers.Contains(renderer) == false) this.renderers.Add(renderer);

        }

        public void Unregister(FSRSpriteRenderer renderer) {

            this.renderers.Remove(renderer);

        }

        public void Register(FSRSpriteAnimation animation) {

            if (this.animations.Contains(animation) == false) this.animations.Add(animation);

        }

        public void Unregister(FSRSpriteAnimation animation) {

            this.animations.Remove(animation);

        }

        /// <summary>
        /// Replaces any earlier drawer. Its capacity is fixed here: AddData and SetData ignore any
        /// index at or beyond count.
        /// </summary>
        public void Emit(uint count) {

            this.count = count;        

            this.drawer = new FastSpriteRenderer();
            // FSRFree is called before FSRInitialize, so the native side is released before it is
            // set up again for the new capacity.
            this.drawer.Free();

            if (this.drawer.Initialize(this.count, mode) == false) {
                Debug.LogError("Can't initialize FSR!");
                return;
            }

            // Blending is applied here because the new drawer has no record of the blending
            // setting.
            this.UpdateBlending();

        }

        /// <summary>
        /// The orthographic size is half the view height, so it is set to half the width multiplied
        /// by the screen's height/width ratio. For example, width 20 on a 1920x1080 screen gives 10
        /// x 0.5625 = 5.625, so the view spans exactly 20 units horizontally.
        /// </summary>
        public void SetUISize(float width, float height) {
        
            float resizeFactor = width * 0.5f;
            this.camera.orthographicSize = ((float)Screen.height / (float)Screen.width) * resizeFactor;

        }

        public void SetOffset(Vector3 offset) {
        
            if (this.drawer != null)
                this.drawer.SetOffset(offset);
        
        }

        public void SetAtlasBySprite(Sprite sprite) {

            this.SetAtlas(sprite.texture);
        
        }

        public void SetAtlas(Texture texture) {
        
            this.tex = texture;

            if (this.drawer != null)
                this.drawer.SetAtlas(texture.GetNativeTexturePtr());
        
        }

        public void SetScaleFactor(float scaleFactor) {

            if (this.drawer != null)
                this.drawer.SetScaleFactor(scaleFactor);

        }

        public void UpdateBlending() {
        
            if (this.drawer != null)
                this.drawer.ToggleBlending(this.blending);

        }

        public void CleanUp() {
        
            this.count = 0;

            if (this.drawer != null)
                this.drawer.Free();

        }

        public void ResetCounter() {

            this.drawer.ResetCounter();

        }

        /// <summary>
        /// Writes to the slot at the drawer's current counter, and the drawer then advances the
        /// counter. Successive calls therefore fill consecutive slots until ResetCounter.
        /// </summary>
        public void AddData(Sprite sprite, float x, float y, float z, float red, float green, float blue, float alpha, float scaleX, float scaleY, float texX, float texY, float texWidth, float texHeight, float angle, ushort layer) {

            this.drawer.AddData(sprite, this.drawer.counter, x, y, z, red, green, blue, alpha, scaleX, scaleY, texX, texY, texWidth, texHeight, angle, layer);

        }

        /// <summary>
        /// Overwrites the given slot without moving the counter; the index must be below count or
        /// the call is ignored.
        /// </summary>
        public void SetData(Sprite sprite, uint index, float x, float y, float z, float red, float green, float blue, float alpha, float scaleX, float scaleY, float texX, float texY, float texWidth, float texHeight, float angle, ushort layer) {

            this.drawer.SetData(sprite, index, x, y, z, red, green, blue, alpha, scaleX, scaleY, texX, texY, texWidth, texHeight, angle, layer);

        }

        /// <summary>
        /// The animations advance first so that the renderers see the updated values when they draw
        /// later in the frame.
        /// </summary>
        public void Update() {

            var time = Time.deltaTime;
            var cnt = this.animations.Count;
            for (int i = 0; i < cnt; ++i) {

                this.animations[i].OnFSRUpdate(time);

            }

        }

        /// <summary>
        /// Each renderer appends its sprite first, so the buffer Render uploads includes every
        /// registered sprite for this frame.
        /// </summary>
        public void OnPostRender() {

            var camera = this.camera;
            var cnt = this.renderers.Count;
            for (int i = 0; i < cnt; ++i) {

                this.renderers[i].OnFSRRenderObject();

            }

            if (this.drawer != null)
                this.Render(camera);

        }

        /// <summary>
        /// The steps must run in this order: the texture, depth and matrices are set, Prepare
        /// uploads the buffer, Update runs per layer, Finish closes the pass, and Render issues the
        /// plugin event.
        /// </summary>
        public void Render(Camera camera) {

            if (count <= 0)
                return;

            this.SetAtlas(this.tex);

            this.drawer.SetDepth(this.depth);

            // With the default of 1000, the clip range runs from -1000 to 1000 along the view
            // axis, so sprites on either side of the camera plane are kept.
            camera.farClipPlane = cameraClipSize;
            camera.nearClipPlane = -cameraClipSize;

            var worldMatrix = camera.worldToCameraMatrix;
            var projectionMatrix = camera.projectionMatrix;

            // true turns on sorting in FSRPrepare for the buffer uploaded here.
            this.drawer.Prepare(true);
            this.drawer.SetTransform(ref worldMatrix, ref projectionMatrix);

            for (ushort i = 0; i < this.layersCount; ++i) {

                this.drawer.Update(i);

            }

            this.drawer.Finish();

            this.drawer.Render(camera);

        }

    }

}
