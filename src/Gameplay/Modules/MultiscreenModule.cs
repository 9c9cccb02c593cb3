/*
 * Scrolls the gameplay view across the map with the arrow keys and resets it with Home. Each
 * Update turns the held arrows into a normalized direction and ramps a 0 to 1 smoothing factor up
 * while keys are held and down otherwise. It then moves by direction × deltaTime × scroll speed ×
 * factor. A move that would push any screen corner outside the map's gameplay rect is dropped,
 * except in editor mode, and the direction is reversed. An accepted move shifts the offset, and
 * Apply pushes it to the renderer, both layout roots, the camera and listeners. OnLoadEnd must run
 * first to capture the roots and the screen size.
 */
using ME.Events;
using UnityEngine;
using UnityEngine.UI;

namespace BRINOLIO.Gameplay.Modules {

    [System.Serializable]
    public class MultiscreenModule : ModuleBase {

        public readonly OnOffsetChangedEvent onOffsetChanged = new OnOffsetChangedEvent();

        public class OnOffsetChangedEvent : SimpleEvent<Vector3> {}
        
        private Rect mapRect;
        private Vector2 screenSize;
        private Vector2 screenSizeHalf;
        private Transform gameplayRoot;
        private Transform backgroundRoot;
        /// <summary>
        /// Current view offset. Move subtracts each delta from it, and offset3D mirrors it with z
        /// set to 0.
        /// </summary>
        private Vector2 offset;
        private Vector3 offset3D;
        /// <summary>
        /// Smoothing factor clamped to 0..1 that scales the scroll speed. It rises by the increase
        /// step on frames with a held arrow and falls by the decrease step otherwise.
        /// </summary>
        private float smoothValue;
        /// <summary>
        /// Kept between frames. Each held arrow adds its unit vector, and the sum is normalized
        /// afterwards.
        /// </summary>
        private Vector2 velocity;

        public MultiscreenModule() {        }

        public MultiscreenModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) { }

        public override void OnLoadEnd() {
            base.OnLoadEnd();

            var screen = this.battle.GetRoot().GetWindow<UI.Gameplay.Gameplay.GameplayScreen>();
            var bgScreen = screen.GetBackground().GetWindow<BRINOLIO.UI.Gameplay.GameplayBackground.GameplayBackgroundScreen>();
            this.gameplayRoot = screen.GetCurrentLayout().GetLayoutInstance().root.transform;
            this.backgroundRoot = bgScreen.GetCurrentLayout().GetLayoutInstance().root.transform;
            this.screenSize = screen.GetSize();
            // Half extents are cached so RestrictMapRect can build the four screen corners around
            // a prospective offset.
            this.screenSizeHalf = this.screenSize * 0.5f;
            this.mapRect = this.battle.map.preferences.gameplayRect;
        }

        public Vector2 GetOffset() {
            return this.offset;
        }

        public Vector3 GetOffset3D() {
            return this.offset3D;
        }
        
        public override void Update(float deltaTime) {
            base.Update(deltaTime);
            this.UpdateMove(deltaTime);
            this.UpdateReset();
        }

        private void UpdateReset() {
            
            // Home is checked every frame it is held, and each such frame resets the view again.
            if (UnityEngine.Input.GetKey(KeyCode.Home) == false) {
                return;
            }
            
            this.Reset();
        }

        private void UpdateMove(float deltaTime) {

            var inputLeft = UnityEngine.Input.GetKey(KeyCode.LeftArrow);
            var inputRight = UnityEngine.Input.GetKey(KeyCode.RightArrow);
            var inputUp = UnityEngine.Input.GetKey(KeyCode.UpArrow);
            var inputDown = UnityEngine.Input.GetKey(KeyCode.DownArrow);
            var scroll = false;
            if (inputLeft == true) {
                this.velocity += Vector2.left;
                scroll = true;
            }
            if (inputRight == true) {
                this.velocity += Vector2.right;
                scroll = true;
            }

            if (inputUp == true) {
                this.velocity += Vector2.up;
                scroll = true;
            }
            if (inputDown == true) {
                this.velocity += Vector2.down;
                scroll = true;
            }

            // Example: with an increase step of 0.1, the factor reaches full speed after ten
            // frames of holding a key and is then capped by the clamp.
            if (scroll == true) {
                this.smoothValue += this.battle.parameters.world.multiscreenSmoothStepIncrease;
            } else {
                this.smoothValue -= this.battle.parameters.world.multiscreenSmoothStepDecrease;
            }

            this.smoothValue = Mathf.Clamp01(this.smoothValue);

            // The velocity is never cleared here, so after the keys are released it keeps its last
            // direction while smoothValue decays, giving a gliding stop. Example: moving right at
            // (1,0), adding Right and Up gives (2,1), which normalizes to about (0.894, 0.447).
            this.velocity.Normalize();
            this.Move(this.velocity * deltaTime * this.battle.parameters.world.multiscreenScrollSpeed * this.smoothValue);
            
        }

        /// <summary>
        /// A zero delta returns early, which skips the bounds check and Apply.
        /// </summary>
        public void Move(Vector2 delta) {

            if (delta == Vector2.zero) {
                return;
            }

            delta = this.RestrictMapRect(delta);
            if (delta == Vector2.zero) {
                // A rejected move flips the direction, so the remaining smoothed motion heads away
                // from the edge instead of pushing into it every frame.
                this.velocity = -this.velocity;
                return;
            }
            
            this.offset -= delta;
            this.offset3D = new Vector3(this.offset.x, this.offset.y, 0f);
            
            this.Apply();

        }

        public void Reset() {
            this.velocity = Vector2.zero;
            this.offset = Vector2.zero;
            this.offset3D = Vector3.zero;
            this.smoothValue = 0f;
            this.Apply();
        }

        /// <summary>
        /// Tests the four corners of the screen at the prospective offset (offset - delta). If any
        /// corner falls outside the map rect, the whole delta becomes zero. Example: half size
        /// (400,300), rect x from -1000 to 1000, offset (500,0) and delta (-200,0) put a corner at
        /// x 1100, so the move is rejected.
        /// </summary>
        public Vector2 RestrictMapRect(Vector2 delta) {
            if (this.battle.HasMode(Battle.Mode.Editor) == true) {
                return delta;
            }
            // Re-read on every call, so a change to the map's gameplay rect applies without
            // reloading.
            this.mapRect = this.battle.map.preferences.gameplayRect;
            var newScreen = this.offset - delta;
            var screenC0 = new Vector2(newScreen.x - this.screenSizeHalf.x, newScreen.y + this.screenSizeHalf.y);
            var screenC1 = new Vector2(newScreen.x + this.screenSizeHalf.x, newScreen.y + this.screenSizeHalf.y);
            var screenC2 = new Vector2(newScreen.x - this.screenSizeHalf.x, newScreen.y - this.screenSizeHalf.y);
            var screenC3 = new Vector2(newScreen.x + this.screenSizeHalf.x, newScreen.y - this.screenSizeHalf.y);
            if (this.mapRect.Contains(screenC0) == false) {
                delta = Vector2.zero;
            }
            if (this.mapRect.Contains(screenC1) == false) {
                delta = Vector2.zero;
            }
            if (this.mapRect.Contains(screenC2) == false) {
                delta = Vector2.zero;
            }
            if (this.mapRect.Contains(screenC3) == false) {
                delta = Vector2.zero;
            }
            return delta;
        }

        /// <summary>
        /// Pushes the offset to the renderer and to both layout roots, renders the work camera
        /// right away so the view matches this frame, then notifies listeners with the 3D offset.
        /// </summary>
        public void Apply() {
            this.battle.GetRender().SetOffset(this.offset);
            this.gameplayRoot.localPosition = this.offset3D;
            this.backgroundRoot.localPosition = this.offset3D;
            this.battle.GetRoot().GetWindow().workCamera.Render();
            this.onOffsetChanged.Invoke(this.offset3D);
        }
        
    }
    
}
