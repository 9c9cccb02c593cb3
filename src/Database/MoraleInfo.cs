/*
 * Holds morale levels, each with a points threshold, decay settings and damage, shield and speed
 * percentages, and converts between points and levels. The lookups scan thresholds upward and stop
 * at the first one above the given points, so thresholds are expected to rise with the level
 * index.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database {
    public class MoraleInfo : DatabaseItem<MoraleInfo> {

        [System.Serializable]
        public class Level {

            [Header("Base")]
            public GDFloat requiredPoints;

            [Header("Points")]
            public GDFloat subtractPointsTime;
            public GDInt subtractPointsValue;
            public GDFloat subtractCooldown;

            [Header("Values")]
            public GDFloat damagePercent;
            public GDFloat shieldPercent;
            public GDFloat speedPercent;

        }

        /// <summary>
        /// Within this class it is set only in ResetToDefault, so the lookups that use it see zero
        /// levels until that has run.
        /// </summary>
        public int levelsCount {
            get; private set;
        }

        public Level[] levels;

        public override void ResetToDefault() {

            this.levelsCount = this.levels.Length;

        }

        public Level GetLevelInfo(int level) {
            
            level = Mathf.Clamp(level, 0, this.levelsCount - 1);
            return this.levels[level];
            
        }

        public float GetPointsForLevel(float level) {
            
            // Fractional levels interpolate between neighbouring thresholds. With thresholds 0,
            // 100 and 200, level 1.25 gives 125, and any level at or above 2 returns the last
            // threshold, 200.
            level = Mathf.Clamp(level, 0f, this.levelsCount - 1);
            var levelInt = (int)level;
            if (levelInt == this.levelsCount - 1) {

                return this.levels[levelInt].requiredPoints.Get();

            }

            var d = level - levelInt;
            var res = Mathf.Lerp(this.levels[levelInt].requiredPoints.Get(), this.levels[levelInt + 1].requiredPoints.Get(), d);
            return res;

        }

        public Level GetLevelFromPoints(float points) {
            
            // Returns the highest level whose threshold is at most points. With thresholds 0, 100
            // and 200, 150 points gives the second level, 300 points gives the last level, and
            // points below the first threshold give null.
            Level prevLevel = null;
            for (var i = 0; i < this.levelsCount; ++i) {

                prevLevel = this.levels[i];
                if (points < prevLevel.requiredPoints.Get()) {

                    -- i;
                    if (i >= 0) {

                        prevLevel = this.levels[i];

                    } else {
                        
                        prevLevel = null;

                    }
                    break;

                }

            }

            return prevLevel;

        }

        public int GetLevelIndex(Level level) {

            for (var i = 0; i < this.levels.Length; ++i) {

                if (this.levels[i] == level) return i;

            }

            // Comparison is by reference, and a level not found in the array also yields 0, the
            // same result as the first level.
            return 0;

        }

        public float GetMoralePointsFromLevel(float level) {
            
            var levelInt = (int)level;
            if (levelInt >= this.levels.Length - 1) {

                return this.levels[this.levels.Length - 1].requiredPoints.Get();

            }
            levelInt = Mathf.Max(0, levelInt);
            return Mathf.Lerp(this.levels[levelInt].requiredPoints.Get(), this.levels[levelInt + 1].requiredPoints.Get(), level - levelInt);

        }

        public int GetLevelIndexFromPoints(float points, out float currentLevelProgress) {
            
            currentLevelProgress = 0f;
            Level prevLevel = null;

            var i = 0;
            for (i = 0; i < this.levelsCount; ++i) {

                prevLevel = this.levels[i];
                if (points < prevLevel.requiredPoints.Get()) {

                    -- i;
                    // Below the first threshold, the method returns -1 with progress equal to
                    // points divided by that threshold.
                    if (i < 0) {

                        currentLevelProgress = points / prevLevel.requiredPoints.Get();

                    } else {

                        var nextLevel = this.levels[i];
                        // Here nextLevel is the level below, and the expression reduces to (points
                        // minus lower) divided by (upper minus lower). For example, 150 points
                        // between thresholds 100 and 200 gives index 1 with progress 0.5.
                        currentLevelProgress = 1f - (prevLevel.requiredPoints.Get() - points) / (prevLevel.requiredPoints.Get() - nextLevel.requiredPoints.Get());

                    }
                    break;

                }

            }
            
            return i;

        }

    }
}
