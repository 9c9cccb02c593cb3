/*
 * Holds a unit type's sprite sources and its animation set, loads the textures into the skin
 * system, and hands back cached sprite rectangles for rendering. OnLoad clears every rectangle
 * cache, loads each configured texture group from Resources and registers it with SkinsManager
 * under its own type, then invokes the callback. Each Get...Rects method asks SkinsManager for
 * that type's rectangles on first use and keeps them until OnUnload or the next OnLoad clears the
 * cache. The nested Animations class advances a unit's animation timer, drives weapon upgrade and
 * downgrade swaps, and samples the active UnitAnimation for pose values.
 */
using System.Linq;
using static BRINOLIO.SpriteRender.Utilities;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Utilities;
using UnityEngine.UI.Windows.Plugins.Flow;
using Rect = BRINOLIO.SpriteRender.Utilities.Rect;

namespace BRINOLIO.Database
{
    using BRINOLIO.Gameplay.Modules.Units;
    using System;
    using BRINOLIO.Gameplay.Modules;
    
    [System.Serializable]
    public class UnitInfo : DatabaseItem<UnitInfo>
    {
        [Header("Visual"), ResourceParameters()]
        public ResourceAuto[] texturesResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesDowngradingResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesShadowsResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesFly1Resource;
        [ResourceParameters()]
        public ResourceAuto[] texturesFly2Resource;
        [ResourceParameters()]
        public ResourceAuto[] texturesFlyShadowResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesSkeletonResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesChickenResource;
        [ResourceParameters()]
        public ResourceAuto[] texturesChickenShadowsResource;
        
        public Animations animations;

        [System.Serializable]
        public class Animations
        {
            public UnitAnimation walk;
            public UnitAnimation upgrading;
            public UnitAnimation downgrading;

            /// <summary>
            /// Advances unit.animationTimer and fills every pose output from one UnitAnimation;
            /// angles come out in radians because the curve results are multiplied by Deg2Rad. Each
            /// call moves the unit's timers and may change its weapon, so calling it twice in a
            /// frame advances the animation twice.
            /// </summary>
            public void Apply(float deltaTime, Unit unit, int orientation, out float angle, out float offsetX, out float offsetY, out float weaponOffsetY, out float weaponAngle, out float shadowSize, out float shadowOffsetX, out float shadowOffsetY)
            {
                // Upgrading wins over downgrading when both flags are set; walk is used only when
                // neither is.
                var animation = this.walk;
                if (unit.needUpgrade == true || unit.needDowngrade == true)
                {
                    animation = unit.needUpgrade == true ? this.upgrading : this.downgrading;
                }
                
                // The timer counts animation cycles: speed 2 with deltaTime 0.1 adds 0.2, so a
                // full cycle takes half a second.
                unit.animationTimer += deltaTime * animation.speed;
                
                // The downgrade timer counts down in plain deltaTime, not scaled by speed, and is
                // clamped so it stops at 0 rather than going negative.
                var timer = unit.downgradeTimer;
                if (timer > 0f)
                {
                    timer -= deltaTime;
                    timer = Mathf.Max(0f, timer);

                    unit.downgradeTimer = timer;
                }
                
                if (unit.needUpgrade == true || unit.needDowngrade == true)
                {
                    // An upgrade swaps to the new weapon halfway through the cycle; unit.upgrading
                    // keeps the swap from repeating on later frames of the same cycle.
                    if (unit.needUpgrade == true && unit.upgrading == false && unit.animationTimer >= 0.5f)
                    {
                        unit.weapon = unit.newWeapon;
                        unit.UpdateWeapon();

                        unit.upgrading = true;
                    }

                    // At the end of the cycle a downgrade swaps its weapon, then both flags clear
                    // and the timer resets to 0. The animation chosen above is still the
                    // transition one, so this frame's pose is that animation sampled at time 0,
                    // and walk resumes on the next call.
                    if (unit.animationTimer >= 1f)
                    {
                        if (unit.needDowngrade == true)
                        {
                            unit.weapon = unit.newWeapon;
                            unit.UpdateWeapon();
                        }
                        
                        unit.needUpgrade = false;
                        unit.needDowngrade = false;
                        unit.animationTimer = 0f;
                    }
                }
                
                // Wraps the looping timer by subtracting one cycle, so 0.9 plus a 0.25 step
                // becomes 0.15.
                if (unit.animationTimer >= 1f) unit.animationTimer -= 1f;
                
                var time = unit.animationTimer;
                angle = animation.GetAngleZ(orientation, time) * Mathf.Deg2Rad;
                offsetX = animation.GetPositionOffsetX(orientation, time);
                offsetY = animation.GetPositionOffsetY(orientation, time);
                weaponOffsetY = animation.GetWeaponOffsetY(orientation, time);
                weaponAngle = animation.GetWeaponAngleZ(orientation, time) * Mathf.Deg2Rad;
                shadowSize = animation.GetShadowSize(orientation, time);
                // Shadow offsets are fixed per animation rather than sampled over time.
                shadowOffsetX = animation.shadowOffsetX;
                shadowOffsetY = animation.shadowOffsetY;
                
            }

            /// <summary>
            /// Always samples the walk animation at the unit's current timer, whatever transition
            /// is active, and does not advance the timer.
            /// </summary>
            public float GetShadowSize(Unit unit, int orientation)
            {
                var animation = this.walk;
                var time = unit.animationTimer;

                return animation.GetShadowSize(orientation, time);
            }
        }

        #region Load Assets
        /// <summary>
        /// Clearing the caches first makes every Get...Rects call fetch fresh rectangles for the
        /// textures registered below. Fly1 and Fly2 are registered only as a pair, when both have
        /// sources; fly shadow, skeleton and chicken groups are skipped when empty, and the chicken
        /// groups also need loadChicken. Sprite, downgrading and shadow groups are registered
        /// unconditionally. The callback runs synchronously at the end.
        /// </summary>
        public void OnLoad(bool loadChicken, System.Action callback)
        {
            this.runtimeSprites = null;
            this.runtimeSpritesDowngrading = null;
            this.runtimeShadows = null;
            this.runtimeFly1 = null;
            this.runtimeFly2 = null;
            this.flyShadow = null;
            this.skeleton = null;
            this.runtimeChickenSprites = null;
            this.runtimeChickenShadows = null;

            BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitSprite, this.Load(this.texturesResource));
            BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitDowngrading, this.Load(this.texturesDowngradingResource));
            BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitShadow, this.Load(this.texturesShadowsResource));
            if (this.texturesFly1Resource.Length > 0 && this.texturesFly2Resource.Length > 0)
            {
                BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitFly1, this.Load(this.texturesFly1Resource));
                BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitFly2, this.Load(this.texturesFly2Resource));
            }
            if (this.texturesFlyShadowResource.Length > 0)
            {
                BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitFlyShadow, this.Load(this.texturesFlyShadowResource));
            }
            
            if (this.texturesSkeletonResource.Length > 0) BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitSkeleton, this.Load(this.texturesSkeletonResource));
            
            if (loadChicken == true)
            {
                if (this.texturesChickenResource.Length > 0) BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitChickenSprite, this.Load(this.texturesChickenResource));
                if (this.texturesChickenShadowsResource.Length > 0) BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitChickenShadow, this.Load(this.texturesChickenShadowsResource));
            }
            
            callback.Invoke();
        }

        /// <summary>
        /// Builds one texture per resource in the same order; Resources.Load yields null for a path
        /// it cannot find, so entries can be null.
        /// </summary>
        private Texture2D[] Load(ResourceAuto[] resources)
        {
            var tex = new Texture2D[resources.Length];
            for (int i = 0; i < tex.Length; ++i)
            {
                tex[i] = Resources.Load<Texture2D>(resources[i].resourcesPath);
            }

            return tex;
        }

        /// <summary>
        /// Only drops the cached rectangles; this method does not remove the textures registered in
        /// OnLoad.
        /// </summary>
        public void OnUnload()
        {
            this.runtimeSprites = null;
            this.runtimeSpritesDowngrading = null;
            this.runtimeShadows = null;
            this.runtimeFly1 = null;
            this.runtimeFly2 = null;
            this.flyShadow = null;
            this.skeleton = null;
            this.runtimeChickenSprites = null;
            this.runtimeChickenShadows = null;
        }

        #endregion

        private Rect[] runtimeSprites;
        /// <summary>
        /// Refetches whenever the cache is null or empty, so an empty result from SkinsManager is
        /// requested again on every call.
        /// </summary>
        public Rect[] GetSpriteRects()
        {
            if (this.runtimeSprites == null || this.runtimeSprites.Length == 0)
            {
                this.runtimeSprites = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitSprite);
            }

            return this.runtimeSprites;
        }
        
        private Rect[] runtimeFly1;
        /// <summary>
        /// Returns null without querying SkinsManager when no Fly1 sources are configured;
        /// otherwise caches like GetSpriteRects.
        /// </summary>
        public Rect[] GetFly1Rects()
        {
            if (this.texturesFly1Resource == null || this.texturesFly1Resource.Length == 0) return null;
            
            if (this.runtimeFly1 == null || this.runtimeFly1.Length == 0)
            {
                this.runtimeFly1 = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitFly1);
            }

            return this.runtimeFly1;
        }
        
        private Rect[] runtimeFly2;
        public Rect[] GetFly2Rects()
        {
            if (this.texturesFly2Resource == null || this.texturesFly2Resource.Length == 0) return null;
            
            if (this.runtimeFly2 == null || this.runtimeFly2.Length == 0)
            {
                this.runtimeFly2 = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitFly2);
            }

            return this.runtimeFly2;
        }
        
        private Rect[] flyShadow;
        /// <summary>
        /// Follows the same null-when-no-sources rule as the fly getters.
        /// </summary>
        public Rect[] GetFlyShadowRects()
        {
            if (this.texturesFlyShadowResource == null || this.texturesFlyShadowResource.Length == 0) return null;

            if (this.flyShadow == null || this.flyShadow.Length == 0)
            {
                this.flyShadow = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitFlyShadow);
            }

            return this.flyShadow;
        }

        public float holdDowngradeSpriteDuration = 2f;
        private Rect[] runtimeSpritesDowngrading;
        public Rect[] GetSpriteRectsDowngrading()
        {
            if (this.runtimeSpritesDowngrading == null || this.runtimeSpritesDowngrading.Length == 0)
            {
                this.runtimeSpritesDowngrading = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitDowngrading);
            }

            return this.runtimeSpritesDowngrading;
        }

        private Rect[] runtimeShadows;
        public Rect[] GetShadowRects()
        {
            if (this.runtimeShadows == null || this.runtimeShadows.Length == 0)
            {
                this.runtimeShadows = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitShadow);
            }

            return this.runtimeShadows;
        }

        private Rect[] skeleton;
        /// <summary>
        /// Unlike the fly getters, this and the chicken getters query SkinsManager whenever their
        /// cache is empty, without first checking the configured sources.
        /// </summary>
        public Rect[] GetSkeletonRects()
        {
            if (this.skeleton == null || this.skeleton.Length == 0)
            {
                this.skeleton = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitSkeleton);
            }

            return this.skeleton;
        }

        
        private Rect[] runtimeChickenSprites;
        public Rect[] GetChickenRects()
        {
            if (this.runtimeChickenSprites == null || this.runtimeChickenSprites.Length == 0)
            {
                this.runtimeChickenSprites = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitChickenSprite);
            }

            return this.runtimeChickenSprites;
        }
        
        private Rect[] runtimeChickenShadows;
        public Rect[] GetChickenshadowRects()
        {
            if (this.runtimeChickenShadows == null || this.runtimeChickenShadows.Length == 0)
            {
                this.runtimeChickenShadows = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitChickenShadow);
            }

            return this.runtimeChickenShadows;
        }
    }
}
