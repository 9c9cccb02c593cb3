/*
 * Drives a day-cycle lighting effect for 2D UI shadows. A cycle position between 0 and 1 is
 * advanced each Update when the settings are animated. The position is passed through curves from
 * ShadowsInfo to produce a shadow length, a light angle and colors. These values are applied to
 * every registered shadow rect, to the scene light rotation and to the background image tint.
 * Shadows are registered through Add, and their base sizes and positions are set through
 * ApplyLight.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Shadows;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay.Scene.Shadows;

namespace BRINOLIO.Gameplay.Modules
{
    [System.Serializable]
    public class ShadowsModule : ModuleBase
    {
        public Transform objectsRoot;
        public Transform sunRoot;
        public ImageComponent backImage;
        private Transform sceneLight;
        public ShadowsInfo info;
        private int count;
        /// <summary>
        /// These three lists are parallel and indexed together; count always equals their length.
        /// </summary>
        private List<RectTransform> shadows = new List<RectTransform>();
        private List<Image> shadowsImages = new List<Image>();
        private List<Vector2> shadowsSizes = new List<Vector2>();
        [Range(0f, 1f)]
        public float timer;
        private bool active;
        private float currentShadowSize;
        private float currentLightAngle;

        public ShadowsModule(Battle battle, GameplayComponent root) : base(battle, root)
        {
            // Here info is still null, so the timer starts at 0.
            this.Clean();
        }

        public override void OnLoadEnd()
        {
            base.OnLoadEnd();

            var gameplayScreen = (this.root.GetWindow() as IGameplayScreen);
            var groundImg = gameplayScreen.GetBackground();
            this.SetInfo(this.battle.map.preferences.shadowsInfo, groundImg, gameplayScreen.GetSceneLight());
        }
        
        public void SetInfo(ShadowsInfo info, ImageComponent backImage, Transform sceneLight)
        {
            this.info = info;
            // info is assigned before Clean so the timer is reset to the new circleTimeBegin.
            // Clean also destroys every shadow registered before this call.
            this.Clean();
            this.sceneLight = sceneLight;
            this.backImage = backImage;
            this.active = true;
            // Applies the starting state at once, even when the settings are not animated.
            this.ApplyGameTime(this.timer);
        } 

        public void Clean()
        {
            foreach (var item in this.shadows)
            {
                Object.Destroy(item.gameObject);
            }
            this.timer = (this.info == null ? 0f : this.info.circleTimeBegin);
            this.shadows.Clear();
            this.shadowsImages.Clear();
            this.shadowsSizes.Clear();
            this.count = 0;
        }

        public override void Update(float deltaTime)
        {
            if (this.active == false) return;
            // When not animated, the lighting stays as SetInfo left it, and sizes stored later by
            // ApplyLight are not applied.
            if (this.info.animated == false) return;

            this.timer += deltaTime / info.circleTime;
            // Wraps at most once per frame. For example, with circleTime 60, timer 0.99 and
            // deltaTime 1.2, the timer becomes 1.01 and then 0.01.
            if (this.timer > 1f) this.timer -= 1f;

            this.ApplyGameTime(this.timer);
        }

        private void ApplyGameTime(float time)
        {
            var currShadowSize = this.info.shadowSize.Evaluate(time);
            var currShadowColorValue = this.info.shadowColor.Evaluate(time);
            var currLightAngleValue = this.info.lightAngle.Evaluate(time);

            this.currentShadowSize = currShadowSize * this.info.shadowSizeFactor;
            // For example, a start angle of 30, an end angle of 150 and a curve value of 0.5 give
            // 90. Lerp clamps the curve value to the 0 to 1 range.
            this.currentLightAngle = Mathf.Lerp(this.info.startLightAngle, this.info.endLightAngle, currLightAngleValue);

            // Shadow tint is blended by the raw shadow-size curve value, while the background tint
            // uses the separate color curve.
            var shadowColor = Color.Lerp(this.info.shadowColorDark, this.info.shadowColorLight, currShadowSize);
            for (int i = 0; i < this.count; ++i)
            {
                this.ApplyLightAngle_INTERNAL(this.shadows[i], shadowsImages[i], this.shadowsSizes[i], this.currentShadowSize, this.currentLightAngle, shadowColor);
            }

            if (this.sceneLight != null)
            {
                this.sceneLight.eulerAngles = Vector3.Lerp(this.info.startRaysRotation, this.info.endRaysRotation, currLightAngleValue);
            }

            if (this.backImage != null)
            {
                this.backImage.SetColor(Color.Lerp(this.info.darkColor, this.info.lightColor, currShadowColorValue));
            }
        }

        public float GetLightAngle()
        {
            return this.currentLightAngle;
        }

        public float GetShadowSize()
        {
            return this.currentShadowSize;
        }

        public void Add(UIShadow shadow)
        {
            this.Add_INTERNAL(shadow.shadow, shadow.shadowRect);
        }

        private void Add_INTERNAL(Image shadow, RectTransform shadowRect)
        {
            // Reparenting keeps the world position of the shadow.
            shadowRect.SetParent(this.objectsRoot, true);
            this.shadows.Add(shadowRect);
            this.shadowsImages.Add(shadow);
            // The base size is zero until ApplyLight stores one, so a new shadow stays invisible
            // until then.
            this.shadowsSizes.Add(Vector2.zero);
            ++this.count;
        }

        public void ApplyLight(RectTransform rect, Vector2 position, Vector2 size, Vector2 pixelsOffset, Vector2 pivotPoint)
        {
            this.ApplyLight_INTERNAL(rect, position, size, pixelsOffset, pivotPoint);
        }

        private void ApplyLight_INTERNAL(RectTransform rect, Vector2 position, Vector2 size, Vector2 pixelsOffset, Vector2 pivotPoint)
        {
            rect.pivot = pivotPoint;
            rect.position = position + pixelsOffset;
            // Rects that were never added still get their pivot and position set, but no size is
            // stored for them.
            var index = this.shadows.IndexOf(rect);
            if (index >= 0)
            {
                this.shadowsSizes[index] = size;
            }
        }

        private void ApplyLightAngle_INTERNAL(RectTransform rect, Image image, Vector2 size, float shadowSizeFactor, float lightAngle, Color color)
        {
            image.color = color;
            rect.eulerAngles = new Vector3(this.info.projectionAngle, 0f, lightAngle);
            // Only the height grows with the shadow size, and the width is kept. For example, (40,
            // 20) with a factor of 1.5 becomes (40, 30).
            size.y *= shadowSizeFactor;
            rect.sizeDelta = size;
        }
    }
}
