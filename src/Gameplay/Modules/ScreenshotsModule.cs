/*
 * Captures the gameplay view as a single image by rendering a fixed list of cameras, one after
 * another, into one shared render texture. OnLoadEnd collects the cameras from the gameplay screen
 * and allocates the texture pair, and OnUnload destroys that pair, so captures may only run
 * between those two calls. The TakeScreenshot coroutine renders each camera, reads the pixels back
 * into a CPU texture and hands that texture to a callback. Output size depends only on whether the
 * battle is in editor mode.
 */
using System.Collections;
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules
{
    [System.Serializable]
    public class ScreenshotsModule : ModuleBase
    {
        private const int SCREEN_WIDTH = 800;
        private const int SCREEN_HEIGHT = 450;

        /// <summary>
        /// Shared target that every camera renders into. It has a 24-bit depth buffer and is sized
        /// by GetWidth and GetHeight.
        /// </summary>
        private RenderTexture currentRender;
        /// <summary>
        /// Readback texture that is reused for every camera and every capture. It is RGB24 with no
        /// mipmaps.
        /// </summary>
        private Texture2D tempScreenshot;
        private bool firstTimer = true;
        /// <summary>
        /// List order is render order: the background camera first, then the back inner cameras,
        /// the work camera and the front inner cameras.
        /// </summary>
        private List<Camera> targetCameras = new List<Camera>();
        /// <summary>
        /// Image data as byte arrays; GetScreenshot picks one of them at random.
        /// </summary>
        private List<byte[]> screenshots = new List<byte[]>();

        public ScreenshotsModule(Battle battle, GameplayComponent root) : base(battle, root) { }

        public override void OnLoadEnd()
        {
            base.OnLoadEnd();

            // Clearing first keeps a repeated load from adding the same cameras twice.
            this.targetCameras.Clear();

            var gameplayScreen = root.GetWindow<UI.Gameplay.Gameplay.GameplayScreen>();
            this.targetCameras.Add(gameplayScreen.GetBackground().GetWindow().workCamera);
            this.targetCameras.AddRange(gameplayScreen.innerCamerasBack);
            this.targetCameras.Add(gameplayScreen.workCamera);
            // Editor battles use a separate set of front cameras.
            if (this.battle.HasMode(Battle.Mode.Editor))
            {
                this.targetCameras.AddRange(gameplayScreen.innerCamerasFrontEditor);
            }
            else
            {
                this.targetCameras.AddRange(gameplayScreen.innerCamerasFront);
            }
            var width = this.GetWidth();
            var height = this.GetHeight();
            // Sizes are read once here, so the textures keep the dimensions of the mode that was
            // active at load.
            this.currentRender = new RenderTexture(width, height, 24);
            this.tempScreenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

            this.SetTimer();
        }

        public override void OnUnload(System.Action callback)
        {
            base.OnUnload(callback);

            // After this, TakeScreenshot would dereference null fields.
            Object.Destroy(this.currentRender);
            this.currentRender = null;
            Object.Destroy(this.tempScreenshot);
            this.tempScreenshot = null;
        }

        public int GetWidth()
        {
            var screenWidth = SCREEN_WIDTH;
            if (this.battle.HasMode(Battle.Mode.Editor))
            {
                screenWidth = 512;
            }
            return screenWidth;
        }

        public int GetHeight()
        {
            var screenHeight = SCREEN_HEIGHT;
            if (this.battle.HasMode(Battle.Mode.Editor))
            {
                // The editor height keeps a 16:9 ratio with the 512 width: 512 / 16 * 9 = 288. The
                // default 800 x 450 is also 16:9.
                screenHeight = Mathf.RoundToInt(this.GetWidth() / 16f * 9f);
            }
            return screenHeight;
        }

        public void SetTimer()
        {
            if (this.firstTimer == true)
            {
                this.firstTimer = false;
                return;
            }
        }

        private void AddTexture(byte[] texture)
        {
            if (this.screenshots.Count < 5)
            {
                this.screenshots.Add(texture);
                return;
            }
            var index = UnityEngine.Random.Range(0, this.screenshots.Count);
            this.screenshots[index] = texture;
        }

        public byte[] GetScreenshot()
        {
            // Returns null when nothing is stored; otherwise any stored entry may be returned,
            // with repeats possible.
            if (this.screenshots.Count == 0) return null;
            return this.screenshots[UnityEngine.Random.Range(0, this.screenshots.Count)];
        }

        /// <summary>
        /// The callback receives the tempScreenshot field itself, not a copy. The next capture
        /// overwrites it and OnUnload destroys it, so a caller that needs the image longer must
        /// copy it.
        /// </summary>
        public IEnumerator TakeScreenshot(System.Action<Texture2D> callback)
        {
            // Waiting for the end of the frame lets the capture start after the frame has been
            // rendered.
            yield return new WaitForEndOfFrame();

            // Fills the shared target with black before the cameras are drawn.
            Graphics.Blit(Texture2D.blackTexture, this.currentRender);

            for (int i = 0; i < this.targetCameras.Count; ++i)
            {
                // The helper renders the camera into currentRender, reads it into tempScreenshot,
                // and this Blit writes that texture back into currentRender.
                Graphics.Blit(this.TakeScreenshot(this.targetCameras[i]), this.currentRender);
            }

            var resWidth = this.GetWidth();
            var resHeight = this.GetHeight();

            RenderTexture.active = this.currentRender;
            // ReadPixels reads from RenderTexture.active, so the active texture must be set first.
            // Apply uploads the pixels without generating mipmaps.
            this.tempScreenshot.ReadPixels(new Rect(0f, 0f, resWidth, resHeight), 0, 0);
            this.tempScreenshot.Apply(false);
            RenderTexture.active = null;

            callback.Invoke(this.tempScreenshot);
        }

        /// <summary>
        /// Uses the same two shared textures as the coroutine and returns tempScreenshot rather
        /// than a new texture.
        /// </summary>
        private Texture2D TakeScreenshot(Camera camera)
        {
            var resWidth = this.GetWidth();
            var resHeight = this.GetHeight();

            camera.targetTexture = this.currentRender;
            // Render draws the camera immediately into its target texture instead of waiting for
            // the normal frame.
            camera.Render();

            RenderTexture.active = this.currentRender;
            this.tempScreenshot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            this.tempScreenshot.Apply(false);

            // Detaching the target and clearing the active texture returns the camera to screen
            // output.
            camera.targetTexture = null;
            RenderTexture.active = null;

            return this.tempScreenshot;
        }
    }
}
