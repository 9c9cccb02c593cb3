/*
 * Holds a map's capture points, each with its start owner, type, level, position and
 * per-AI-difficulty values, and merges point lists. Points are matched by position, not by
 * reference, in both Contains and Merge. Per-difficulty values live in an array indexed in the
 * order of complexityTypes, so InitValues must run before any value lookup, and every lookup picks
 * its slot through that same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Map
{
    using Managers = BRINOLIO.Managers;
    public class MapPointsModule : MapModuleBase
    {
        /// <summary>
        /// Fixes the order of the PointValue slots: an AIComplexity maps to its index here, so Easy
        /// is slot 0 and Expert slot 3. Reordering this list changes which stored values each
        /// difficulty reads.
        /// </summary>
        public readonly static List<BRINOLIO.Managers.AIComplexity> complexityTypes = new List<Managers.AIComplexity>
        {
            Managers.AIComplexity.Easy,
            Managers.AIComplexity.Normal,
            Managers.AIComplexity.Hard,
            Managers.AIComplexity.Expert
        };

        [Serializable]
        public class PointInfo
        {
            /// <summary>
            /// The numbers one point uses at one AI difficulty; PointInfo keeps one of these per
            /// entry in complexityTypes.
            /// </summary>
            [Serializable]
            public class PointValue
            {
                public int startValue;

                // for Neutral only
                public int maxValueNeutral;

                // for Player only
                public int maxDominationValue;
                public int startDominationValue;

                // for King of the hill only
                public int maxKingOfTheHillValue;
                public int startKingOfTheHillValue;

                /// <summary>
                /// Copies every field one by one, so the target stays a separate object and later
                /// edits to either one do not affect the other.
                /// </summary>
                public void CopyFrom(PointValue from)
                {
                    startValue = from.startValue;
                    maxValueNeutral = from.maxValueNeutral;

                    maxDominationValue = from.maxDominationValue;
                    startDominationValue = from.startDominationValue;

                    maxKingOfTheHillValue = from.maxKingOfTheHillValue;
                    startKingOfTheHillValue = from.startKingOfTheHillValue;
                }
            }
            
            public PlayerInfo startOwner;
            public BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type startType;
            public int startLevel;         // from 0 to 2
            public Vector2 position;
            public EnergySkills.SkillData autostartSkill;

            public int bottomIndex = -1;       // used for visualization
            public Color bottomColor = Color.white;   // used for visualization
            public int caveGroup = -1;
            
            // AI:
            public int botPriority;
            public bool isDominationPoint;
            public bool isKingOfTheHillPoint;
            /// <summary>
            /// One entry per AI difficulty, indexed like complexityTypes; null until InitValues
            /// runs.
            /// </summary>
            public PointValue[] values;

            /// <summary>
            /// Replaces any existing values with fresh zeroed ones, one for each listed difficulty.
            /// </summary>
            public void InitValues()
            {
                this.values = new PointValue[complexityTypes.Count];
                for (int i = 0; i < this.values.Length; i++)
                {
                    this.values[i] = new PointValue();
                }
            }

            /// <summary>
            /// Reads the difficulty of the running battle, so Battle.current must be set when this
            /// is called.
            /// </summary>
            public PointValue GetCurrentValues()
            {
                Managers.AIComplexity complexity = (Managers.AIComplexity)BRINOLIO.Gameplay.Battle.current.matchingParameters.aiComplexity;
                return this.GetValuesByComplexity(complexity);
            }

            public PointValue GetValuesByComplexity(BRINOLIO.Managers.AIComplexity complexity)
            {
                // A difficulty missing from complexityTypes gives -1, which is clamped to 0, so it
                // falls back to the Easy slot instead of throwing.
                int index = complexityTypes.IndexOf(complexity);
                index = Mathf.Max(0, index);
                return this.values[index];
            }

            /// <summary>
            /// Uses the running battle's difficulty slot as the source and copies its fields into
            /// every other slot, skipping the source itself. Example: editing while the battle is
            /// on Hard makes Easy, Normal and Expert equal to Hard.
            /// </summary>
            public void ApplyValuesToOtherComplexities()
            {
                Managers.AIComplexity complexity = (Managers.AIComplexity)BRINOLIO.Gameplay.Battle.current.matchingParameters.aiComplexity;
                int index = complexityTypes.IndexOf(complexity);
                index = Mathf.Max(0, index);

                PointValue currentValue = this.values[index];

                for (int i = 0; i < this.values.Length; i++)
                {
                    if (i == index)
                        continue;

                    this.values[i].CopyFrom(currentValue);
                }
            }
        }
        
        public List<PointInfo> list = new List<PointInfo>();

        /// <summary>
        /// Returns the live list, so changes made by callers affect this module.
        /// </summary>
        public List<PointInfo> GetList()
        {
            return list;
        }

        public bool Contains(PointInfo info)
        {
            // Uses Unity's Vector2 equality, which tolerates tiny floating-point differences, so a
            // different object at the same spot counts as present.
            return list.Any(x => x.position == info.position);
        }

        /// <summary>
        /// Keeps the base list's order and length: each base point is replaced by the first
        /// override at the same position, or kept if none matches. Overrides whose position matches
        /// no base point are not included. Example: base A, B, C with an override at B's position
        /// gives A, B', C.
        /// </summary>
        public static List<PointInfo> Merge(List<PointInfo> basePoints, List<PointInfo> pointsOverride)
        {
            List<PointInfo> merged = new List<PointInfo>();
            foreach (PointInfo basePoint in basePoints)
            {
                PointInfo overridePoint = pointsOverride.FirstOrDefault(x => x.position == basePoint.position);
                if (overridePoint != null)
                {
                    merged.Add(overridePoint);
                }
                else
                {
                    merged.Add(basePoint);
                }
            }
            return merged;
        }

        public void Add(PointInfo info)
        {
            list.Add(info);
        }
    }
}
