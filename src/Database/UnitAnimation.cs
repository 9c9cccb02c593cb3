/*
 * Describes a unit's procedural animation as several channels (body angle, body X and Y offset,
 * weapon Y offset, weapon angle, shadow) that callers sample at a normalized time. Most channels
 * combine a curve, a time scale that stretches the time fed into the curve, and an amplitude
 * scale. The two angle channels also multiply by a per-orientation factor. Each stored field is
 * wrapped so it can hold its own value or defer to the same property on baseSource, and the public
 * read-only properties resolve that choice recursively up the chain on every access.
 */
using System;
using UnityEngine;

namespace BRINOLIO.Database
{
    using BRINOLIO.Gameplay.Modules.Units;
    [System.Serializable]
    public class UnitAnimation : DatabaseItem<UnitAnimation>
    {
        [Header("Base")]
        public UnitAnimation baseSource;

        [Header("Angles (Z)")]
        public FloatVar angleZTimeScaleValue;
        public FloatVar angleZScaleValue;
        public CurveVar angleZValue;
        public FloatArrayVar angleFactorsValue;

        [Header("Unit Position (X)")]
        public FloatVar positionOffsetXTimeScaleValue;
        public FloatVar positionOffsetXScaleValue;
        public CurveVar positionOffsetXValue;

        [Header("Unit Position (Y)")]
        public FloatVar positionOffsetYTimeScaleValue;
        public FloatVar positionOffsetYScaleValue;
        public CurveVar positionOffsetYValue;

        [Header("Weapon Position (Y)")]
        public FloatVar weaponOffsetYTimeScaleValue;
        public FloatVar weaponOffsetYScaleValue;
        public CurveVar weaponOffsetYValue;

        [Header("Weapon Angle (Z)")]
        public FloatVar weaponAngleZTimeScaleValue;
        public FloatVar weaponAngleZScaleValue;
        public CurveVar weaponAngleZValue;
        public FloatArrayVar weaponAngleFactorsValue;

        [Header("Shadow")]
        public FloatVar shadowOffsetXValue;
        public FloatVar shadowOffsetYValue;
        public CurveVar shadowSizeValue;

        /// <summary>
        /// Rate at which Animations.Apply advances the unit's animation timer; unlike the wrapped
        /// fields, it is never inherited from baseSource.
        /// </summary>
        public float speed = 1f;

        /// <summary>
        /// With no baseSource, a non-overridden float resolves to 0 and a non-overridden curve or
        /// array falls back to its own stored value, so on a root item only overridden floats
        /// contribute non-zero amounts.
        /// </summary>
        public float angleZTimeScale => this.angleZTimeScaleValue.Get(this.baseSource != null ? this.baseSource.angleZTimeScale : 0f);
        public float angleZScale => this.angleZScaleValue.Get(this.baseSource != null ? this.baseSource.angleZScale : 0f);
        public AnimationCurve angleZ => this.angleZValue.Get(this.baseSource != null ? this.baseSource.angleZ : null);
        public float[] angleFactors => this.angleFactorsValue.Get(this.baseSource != null ? this.baseSource.angleFactors : null);

        public float positionOffsetXTimeScale => this.positionOffsetXTimeScaleValue.Get(this.baseSource != null ? this.baseSource.positionOffsetXTimeScale : 0f);
        public float positionOffsetXScale => this.positionOffsetXScaleValue.Get(this.baseSource != null ? this.baseSource.positionOffsetXScale : 0f);
        public AnimationCurve positionOffsetX => this.positionOffsetXValue.Get(this.baseSource != null ? this.baseSource.positionOffsetX : null);
        public float positionOffsetYTimeScale => this.positionOffsetYTimeScaleValue.Get(this.baseSource != null ? this.baseSource.positionOffsetYTimeScale : 0f);
        public float positionOffsetYScale => this.positionOffsetYScaleValue.Get(this.baseSource != null ? this.baseSource.positionOffsetYScale : 0f);
        public AnimationCurve positionOffsetY => this.positionOffsetYValue.Get(this.baseSource != null ? this.baseSource.positionOffsetY : null);

        public float weaponOffsetYTimeScale => this.weaponOffsetYTimeScaleValue.Get(this.baseSource != null ? this.baseSource.weaponOffsetYTimeScale : 0f);
        public float weaponOffsetYScale => this.weaponOffsetYScaleValue.Get(this.baseSource != null ? this.baseSource.weaponOffsetYScale : 0f);
        public AnimationCurve weaponOffsetY => this.weaponOffsetYValue.Get(this.baseSource != null ? this.baseSource.weaponOffsetY : null);

        public float weaponAngleZTimeScale => this.weaponAngleZTimeScaleValue.Get(this.baseSource != null ? this.baseSource.weaponAngleZTimeScale : 0f);
        public float weaponAngleZScale => this.weaponAngleZScaleValue.Get(this.baseSource != null ? this.baseSource.weaponAngleZScale : 0f);
        public AnimationCurve weaponAngleZ => this.weaponAngleZValue.Get(this.baseSource != null ? this.baseSource.weaponAngleZ : null);
        public float[] weaponAngleFactors => this.weaponAngleFactorsValue.Get(this.baseSource != null ? this.baseSource.weaponAngleFactors : null);

        public float shadowOffsetX => this.shadowOffsetXValue.Get(this.baseSource != null ? this.baseSource.shadowOffsetX : 0f);
        public float shadowOffsetY => this.shadowOffsetYValue.Get(this.baseSource != null ? this.baseSource.shadowOffsetY : 0f);
        public AnimationCurve shadowSize => this.shadowSizeValue.Get(this.baseSource != null ? this.baseSource.shadowSize : null);

        /// <summary>
        /// Samples the curve at time times angleZTimeScale, then multiplies by angleZScale and the
        /// orientation's factor; e.g. time 0.5 and time scale 2 read the curve at 1.0, and a value
        /// of 10 there with scale 1.5 and factor -1 gives -15. Orientation must be a valid index
        /// into angleFactors.
        /// </summary>
        public float GetAngleZ(int orientation, float time)
        {
            float factor = this.angleFactors[orientation];
            return this.angleZ.Evaluate(time * this.angleZTimeScale) * this.angleZScale * factor;
        }

        /// <summary>
        /// The offset is the curve sampled at time times the X time scale, multiplied by the X
        /// scale, so a time scale of 2 plays the curve twice per cycle.
        /// </summary>
        public float GetPositionOffsetX(int orientation, float time)
        {
            return this.positionOffsetX.Evaluate(time * this.positionOffsetXTimeScale) * this.positionOffsetXScale;
        }

        public float GetPositionOffsetY(int orientation, float time)
        {
            return this.positionOffsetY.Evaluate(time * this.positionOffsetYTimeScale) * this.positionOffsetYScale;
        }

        public float GetWeaponOffsetY(int orientation, float time)
        {
            return this.weaponOffsetY.Evaluate(time * this.weaponOffsetYTimeScale) * this.weaponOffsetYScale;
        }

        /// <summary>
        /// Same shape as GetAngleZ but on the weapon angle channel, so orientation must be a valid
        /// index into weaponAngleFactors.
        /// </summary>
        public float GetWeaponAngleZ(int orientation, float time)
        {
            float factor = this.weaponAngleFactors[orientation];
            return this.weaponAngleZ.Evaluate(time * this.weaponAngleZTimeScale) * this.weaponAngleZScale * factor;
        }
        
        /// <summary>
        /// Samples shadowSize at the raw time, with no time scale or amplitude applied.
        /// </summary>
        public float GetShadowSize(int orientation, float time)
        {
            return this.shadowSize.Evaluate(time);
        }

        [System.Serializable]
        public struct FloatArrayVar
        {
            public bool overrided;
            [ReadOnly(nameof(overrided))] public float[] value;

            /// <summary>
            /// Returns the inherited array only when not overridden and the base actually has one;
            /// otherwise returns this item's own array, which may be null.
            /// </summary>
            public float[] Get(float[] baseSourceValue)
            {
                if (this.overrided == false && baseSourceValue != null) return baseSourceValue;
                return this.value;
            }
        }

        [System.Serializable]
        public struct FloatVar
        {
            public bool overrided;
            [ReadOnly(nameof(overrided))] public float value;

            /// <summary>
            /// Unlike the array and curve wrappers, this returns the base value whenever not
            /// overridden, including the 0 passed in when there is no baseSource.
            /// </summary>
            public float Get(float baseSourceValue)
            {
                if (this.overrided == false) return baseSourceValue;
                return this.value;
            }
        }

        [System.Serializable]
        public struct CurveVar
        {
            public bool overrided;
            [ReadOnly(nameof(overrided))] public AnimationCurve value;

            /// <summary>
            /// Falls back to this item's own curve when the base supplies none, even if override is
            /// off.
            /// </summary>
            public AnimationCurve Get(AnimationCurve baseSourceValue)
            {
                if (this.overrided == false && baseSourceValue != null) return baseSourceValue;
                return this.value;
            }
        }

    }
}
