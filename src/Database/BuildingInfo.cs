/*
 * Describes one building type for the game database. It points at a BuildingParametersInfo for its
 * rules and forwards the load, late-load and unload calls to it, and it adds an icon and a map
 * from AI skill types to visual effect offsets. Build checks combine the player's current count of
 * this building type with the maximum and cost from the parameters. The offset lookup is filled
 * from visualEffectOffsets only in ResetToDefault, which GetVisualEffectOffset then reads.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Attributes;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database
{
    public class BuildingInfo : DatabaseItem<BuildingInfo>, IProjectDependency
    {
        public class Comparer : IComparer<BuildingInfo>
        {
            public int Compare(BuildingInfo x, BuildingInfo y)
            {
                if (ReferenceEquals(x, y) == true) return 0;
                if (ReferenceEquals(x, null) == true || ReferenceEquals(y, null) == true) return 0;

                // Equal levels return -1 in both argument orders, so two distinct items of one
                // level never compare as 0. A null on either side returns 0 above.
                return (x.parameters.level <= y.parameters.level) ? -1 : 1;
            }

            /// <summary>
            /// Sums the hash codes of type and level, so different type and level pairs can share a
            /// result. A null item hashes to 0.
            /// </summary>
            public int GetHashCode(BuildingInfo component)
            {
                if (ReferenceEquals(component, null) == true) return 0;

                return component.parameters.type.GetHashCode() + component.parameters.level.GetHashCode();
            }
        }

        [Serializable]
        public class VisualEffectOffsetInfo
        {
            public AISkillAssistant.SkillType skillType;
            public Vector2 offset;
        }

        [Header("Info")]
        public BuildingParametersInfo parameters;

        [Header("Visual")]
        public Sprite icon;

        [Header("Effects")]
        public List<VisualEffectOffsetInfo> visualEffectOffsets = new List<VisualEffectOffsetInfo>();
        private readonly Cache<AISkillAssistant.SkillType, VisualEffectOffsetInfo> offsets = new Cache<AISkillAssistant.SkillType, VisualEffectOffsetInfo>();

        /// <summary>
        /// Both the count limit and the funds must allow the build. For example, value 50 with cost
        /// 60 returns false even when the count limit passes.
        /// </summary>
        public bool IsEnabled(Gameplay.Player forPlayer, float value, int cost)
        {
            return this.CanBuildMaxCount(forPlayer) && value >= cost;
        }

        /// <summary>
        /// A negative maxCount means there is no limit. Otherwise, with maxCount 2, a player
        /// holding 2 buildings of this type gets false and a player holding 1 gets true.
        /// </summary>
        public bool CanBuildMaxCount(Gameplay.Player forPlayer)
        {
            var maxCount = this.parameters.maxCount.Get();
            if (maxCount >= 0)
            {
                var alreadyBuilt = forPlayer.GetBuildingsCount(this.parameters.type);
                if (alreadyBuilt >= maxCount) return false;
            }
            return true;
        }

        public int GetBuildingCost()
        {
            return this.parameters.cost.Get();
        }

        public int GetBuildingGiftCost()
        {
            return this.parameters.costGift;
        }

        public float GetBuildingTime()
        {
            return this.parameters.buildingTime;
        }

        public override void ResetToDefault()
        {
            base.ResetToDefault();

            this.offsets.Fill(this.visualEffectOffsets, (info, i) => info.skillType, (info, i) => info);
        }

        public Vector2 GetVisualEffectOffset(AISkillAssistant.SkillType skillType)
        {
            var offset = this.offsets.GetValue(skillType);
            return offset != null ? offset.offset : Vector2.zero;
        }

        public void OnLoad(RaceInfo raceInfo, Gameplay.Player[] players, HeroInfo heroInfo, int skinIndex, System.Action callback)
        {
            this.parameters.OnLoad(raceInfo, players, heroInfo, skinIndex, callback);
        }

        public void OnLoadLate(MapBaseInfo mapInfo, HeroInfo heroInfo, int skinIndex)
        {
            this.parameters.OnLoadLate(mapInfo, heroInfo, skinIndex);
        }

        public void OnUnload()
        {
            this.parameters.OnUnload();
        }
    }
}
