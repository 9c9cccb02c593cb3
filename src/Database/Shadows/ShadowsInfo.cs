/*
 * Holds the settings for an animated light and shadow cycle as a database item. These cover the
 * cycle timing, the light angle curve and its start and end angles, and the shadow size and colour
 * curves. It also holds the dark and light background colours, the ray rotation and angle ranges,
 * and the from/to colours of the two rays.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Shadows;
using BRINOLIO.Gameplay.Scene.Shadows;
using System;
using UnityEngine;

namespace BRINOLIO.Database.Shadows
{
    public class ShadowsInfo : DatabaseItem<ShadowsInfo>
    {
        [Header("Base")]
        public bool animated;
        [Range(0, 1f)] public float circleTimeBegin = 0;
        public float circleTime = 30;
        public float projectionAngle = 60;
        public AnimationCurve lightAngle;
        public float startLightAngle = -160;
        public float endLightAngle = 160;

        [Header("Background")]
        public Color darkColor;
        public Color lightColor;

        [Header("Shadow Size")]
        public float shadowSizeFactor = 1.5f;
        public AnimationCurve shadowSize;

        [Header("Shadow Color")]
        public AnimationCurve shadowColor;
        public Color shadowColorDark;
        public Color shadowColorLight;
        /// <summary>
        /// Unity does not serialize readonly fields, so this white-with-zero-alpha constant cannot
        /// be edited in the inspector and always keeps this value.
        /// </summary>
        public readonly Color WHITE_NO_ALPHA = new Color(1f, 1f, 1f, 0);

        public Vector3 startRaysRotation = new Vector3(0f, 0f, 0f);
        public Vector3 endRaysRotation = new Vector3(0f, 0f, -180f);
        public float startRaysAngle = -45f;
        public float endRaysAngle = 135f;

        [Header("Rays")]
        public Color ray1From;
        public Color ray1To;
        public Color ray2From;
        public Color ray2To;        
    }
}
