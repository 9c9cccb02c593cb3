/*
 * Holds the tunable numbers for a battle, grouped into serializable sections (match rules,
 * visuals, camera world, morale, object pools, input thresholds, unit layout, souls, buildings,
 * effects, route drawing and the direction arrow) that this database item exposes as public
 * fields. Each section is created inline, so every field starts with the defaults written here
 * until serialized data replaces them. The only behaviour is Souls.GetProperties, which builds a
 * lookup from the soulsProperties array on its first successful call and reuses that lookup
 * afterwards.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Attributes;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database
{
    public class BattleParametersInfo : DatabaseItem<BattleParametersInfo>
    {
        [Serializable]
        public class Common
        {
            public bool isMultiplayer;
            /// <summary>
            /// mode and winMode have no initializers, so they start at each enum's zero value until
            /// set in data.
            /// </summary>
            public Map.Mode mode;
            public ModType winMode;
            public float endGameTimeout = 2f;
            public float surrenderTimeout = 1f;
            public float kingOfTheHillScoreVelocity = 1f;
            public float dominationTimeout = 1.5f;
        }

        [Serializable]
        public class Visual
        {
            public float rotatorDuration = 10f;
            public float blinkDuration = 1f;
        }

        [Serializable]
        public class World
        {
            public float orthoAngle = 60f;
            public float aspectRatio = 0.5f;
            public float multiscreenScrollSpeed = 100f;
            public float multiscreenSmoothStepIncrease = 0.1f;
            public float multiscreenSmoothStepDecrease = 0.05f;
        }

        [Serializable]
        public class Morale
        {
            /// <summary>
            /// The morale bounds default to 0 and 8000, and every factor and multiplier below
            /// defaults to 1.
            /// </summary>
            public float minValue = 0;
            public float maxValue = 8000;
            public float toBattlePointsConvertFactor = 1;
            public float unitsToPointsCoefficient = 1;
            public float defaultPointsIncreaseMultiplier = 1;
            public float pointsIncreaseMultiplier = 1;
            public float defaultPointsDecreaseMultiplier = 1;
            public float pointsDecreaseMultiplier = 1;
        }

        [Serializable]
        public class Pool
        {
            public int arrows = 10;
            public int bullets = 10;
            /// <summary>
            /// unitGroups is unsigned, unlike the other pool sizes, and defaults to 1000.
            /// </summary>
            public uint unitGroups = 1000;
            public int souls = 100;
        }

        [Serializable]
        public class Input
        {
            public float dragNearestThreshold = 300;
            public float dropNearestThreshold = 300;
            public float clickNearestThreshold = 300;
            public float targetNearestThreshold = 300;
            /// <summary>
            /// pointClickShifting is the only negative default among the input values, at -50.
            /// </summary>
            public float pointClickShifting = -50;
            public float touchNearestThreshold = 150;
            public float touchDragNearestThreshold = 300;
            public float secondTouchNearestThreshold = 200;
            public float multiSelectThreshold = 80;
            public float multiselectTouchMaxDuration = 0.1f;

            public float moveArrowByDragVelocity = 5000f;
        }

        [Serializable]
        public class Units
        {
            public float columnsPadding = 30f;
            public float flyColumnsPadding = 45f;
            public float alphaFadeThreshold = 20f;
            public float rowsOffset = 60;
            public float unitSize = 65;
            public float flyUnitSize = 120;
            public float weaponSize = 65f;
            /// <summary>
            /// defaultSpeed sits beside speed, and both are 90. The morale multipliers and the
            /// building production multipliers use the same pairing of a default value and a
            /// current value, and each pair starts equal.
            /// </summary>
            public float defaultSpeed = 90f;
            public float speed = 90f;
            public float flyHeight = 300f;
            public float takeOffDistance = 100f;
            public float flyingRowsOffset = 120f;
            public AnimationCurve takeOffCurve;
        }

        [Serializable]
        public class Souls
        {
            [Serializable]
            public class SoulProperties
            {
                public UnitSoulDrawer.EffectType effectType;
                public float delay = -1;
            }

            /// <summary>
            /// flyVelocity and jumpHeight apply to souls in general, while per-effect settings come
            /// from soulsProperties through GetProperties.
            /// </summary>
            public float flyVelocity = 200f;
            public float jumpHeight = 100f;
            public SoulProperties[] soulsProperties;

            /// <summary>
            /// Lookup from effect type to its properties. It stays null until the first
            /// GetProperties call that finds soulsProperties set, and it is never rebuilt, so
            /// entries added to soulsProperties after that call are not seen.
            /// </summary>
            private ME.SimpleDictionary<UnitSoulDrawer.EffectType, SoulProperties> chache = null;

            /// <summary>
            /// Returns null without caching anything while soulsProperties is null, so an array
            /// assigned later is still picked up. Otherwise it writes every entry into the lookup
            /// in array order on the first call, then returns the entry for effectType, or null
            /// when none has that type.
            /// </summary>
            public SoulProperties GetProperties(UnitSoulDrawer.EffectType effectType)
            {
                if (this.soulsProperties == null)
                {
                    return null;
                }

                if (this.chache == null)
                {
                    this.chache = new ME.SimpleDictionary<UnitSoulDrawer.EffectType, SoulProperties>();
                    for (int i = 0; i < this.soulsProperties.Length; ++i)
                    {
                        SoulProperties properties = this.soulsProperties[i];
                        this.chache[properties.effectType] = properties;
                    }
                }

                SoulProperties res = null;
                return this.chache.TryGetValue(effectType, out res) == true ? res : null;
            }
        }

        [Serializable]
        public class Buildings
        {
            public float pointRecatchLevelCooldown = 3;
            public float fireDuration = 8f;
            public int attackerSouldDevider = 2;
            public int defenderSouldDevider = 2;
            public float defaultProductionSpeedMultiplier = 1;
            public float productionSpeedMultiplier = 1;

            public float defaultProductionLimitMultiplier = 1;
            public float productionLimitMultiplier = 1;
        }

        [Serializable]
        public class Effects
        {
            public float pointUpgradeStopTime = 2;
            public float pointChangeTime = 1.5f;
            public float pointSelectionTime = 0.2f;
        }

        [Serializable]
        public class RouteVisualizer
        {
            public float distanceBetweenArrows = 20;
            public float arrowsFadeThreshold = 40f;
            public float arrowsVelocity = 80f;
            public float arrowScale = 40f;
            public float pointSelectorScale = 600f;

            public float pathAppearDelay = 0.3f;
            public float pathPointDistance = 50f;
            public float pathPointAppearInterval = 0.04f;
            public float pathFadeDuration = 0.5f;

            public float selectionRotationDuration = 3f;
        }

        [Serializable]
        public class DirectionArrow
        {
            [Serializable]
            public class PlayerColors
            {
                public RaceInfo.PlayerColor playerColor;
                public Color arrowColor;
                public Color internalBorderColor;
                public Color externalBorderColor;
            }

            /// <summary>
            /// Holds one entry per player color. The list is created inline, so it is empty rather
            /// than null by default.
            /// </summary>
            public List<PlayerColors> colors = new List<PlayerColors>();

            /// <summary>
            /// The shape, border, gradient and breath values below have no initializers, so they
            /// start at 0 until set in data.
            /// </summary>
            public float arrowTipWidth;
            public float arrowTipHeight;

            public float internalBorderWidth;
            public float externalBorderWidth;

            public float fillBorderGradientLength;

            public float arrowGradientLengthPercent1;
            public float arrowGradientLengthPercent2;

            public float gradientValue1;
            public float gradientValue2;

            public float breathAmplitude;
            public float minAmplitudeValue;
            public float maxAmplitudeValue;

            public float breathPeriod;
        }

        public Common common = new Common();
        public Visual visual = new Visual();
        public World world = new World();
        public Morale morale = new Morale();
        public Pool pool = new Pool();
        public Input input = new Input();
        public Units units = new Units();
        public Souls souls = new Souls();
        public Buildings buildings = new Buildings();
        public Effects effects = new Effects();
        public RouteVisualizer routeVisualizer = new RouteVisualizer();
        public DirectionArrow directionArrow = new DirectionArrow();
    }
}
