/*
 * Casts buildings on points into another building type. Activation converts each point not already
 * of castType into a castType building of similar level and remembers its original building, and
 * deactivation restores every remembered building. While a point is cast, level changes on it
 * shift the remembered building by the same number of steps, so the restore keeps the level.
 * OnCaught restores a single point and deactivates the skill element once none remain.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PointsCastBuilding : SkillPointModificatorInfoBase,
        IModifiableItemLevel
    {
        public PointInfo.Type castType;

        /// <summary>
        /// Highest level of the cast building; zero or below means the point's own level is used
        /// without a cap.
        /// </summary>
        public int maxCastLevel = -1;

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public int itemLevel
        {
            get { return this.maxCastLevel; }
            set { this.maxCastLevel = value; }
        }

        public class Modificator : PointsModificatorBase
        {
            private readonly PointsCastBuilding info;

            /// <summary>
            /// Maps each converted point to the building it will be restored to.
            /// </summary>
            private Dictionary<PointInfo, BuildingInfo> castedPoints = new Dictionary<PointInfo, BuildingInfo>();

            public Modificator(PointsCastBuilding info) : base(info)
            {
                this.info = info;
            }

            public override ModificatorBase Clone()
            {
                var result = base.Clone() as Modificator;
                if (result == null) return null;

                result.castedPoints = new Dictionary<PointInfo, BuildingInfo>(this.castedPoints);

                return result;
            }

            public override bool OnActivate(IEnumerable<Skills.IModifiable> modifiable)
            {
                // No target type means nothing can be cast, so activation is refused before the
                // base runs.
                if (this.info.castType == PointInfo.Type.None) return false;
                if (base.OnActivate(modifiable) == false) return false;

                var newCastedPoints = new Dictionary<PointInfo, BuildingInfo>();
                foreach (var item in modifiable)
                {
                    var pointInfo = item as PointInfo;
                    if (pointInfo == null) continue;
                    // Points already of the target type are left as they are and not recorded.
                    if (pointInfo.baseModule.type == this.info.castType) continue;
                    var newInfo = this.FindCastInfo(pointInfo, this.info.castType);
                    if (newInfo == null) continue;

                    // The original is recorded before the upgrade replaces it.
                    newCastedPoints[pointInfo] = pointInfo.baseModule.buildingInfo;

                    // The flag is raised only around the upgrade call and lowered right after.
                    pointInfo.ignoreSkillDeactivation = true;
                    pointInfo.baseModule.Upgrade_INTERNAL(newInfo, pointInfo.GetOwner(), 0, 0f, true, true);
                    pointInfo.ignoreSkillDeactivation = false;
                }

                this.castedPoints = newCastedPoints;

                return true;
            }

            public override bool OnDeactivate()
            {
                // A copy is walked and the map is cleared first, so if restoring triggers
                // OnBuildingInfoChanged it finds no entry and leaves the map alone.
                var keyValues = this.castedPoints.ToDictionary(x => x.Key, x => x.Value);
                this.castedPoints.Clear();

                foreach (var pair in keyValues)
                {
                    var pointInfo = pair.Key;

                    pointInfo.ignoreSkillDeactivation = true;
                    pointInfo.baseModule.Upgrade_INTERNAL(pair.Value, pair.Key.GetOwner(), 0, 0f, true, true);
                    pointInfo.ignoreSkillDeactivation = false;
                }

                return base.OnDeactivate();
            }

            /// <summary>
            /// Empty override: losing a single point does not deactivate this modificator.
            /// </summary>
            public override void DeactivateByPoint(PointInfo point) { }

            public override void OnBuildingInfoChanged(PointInfo pointinfo, BuildingInfo oldInfo, BuildingInfo newInfo)
            {
                base.OnBuildingInfoChanged(pointinfo, oldInfo, newInfo);

                BuildingInfo castedInfo;
                // Only points this modificator converted are tracked.
                if (this.castedPoints.TryGetValue(pointinfo, out castedInfo) == false) return;

                var changeLevel = newInfo.parameters.level - oldInfo.parameters.level;
                if (changeLevel == 0) return;

                var count = Mathf.Abs(changeLevel);

                var changedParameters = castedInfo.parameters;
                BuildingParametersInfo parametersInfo;

                // Steps the remembered building's parameters once per level changed, stopping
                // early if there is no further upgrade or downgrade. E.g. a cast point going from
                // level 3 to 4 moves the original's parameters one upgrade higher.
                for (int i = 0; i < count; i++)
                {
                    parametersInfo = changeLevel >= 0 ? changedParameters.GetUpgrade() : changedParameters.GetDowngrade();
                    if (parametersInfo == null) break;

                    changedParameters = parametersInfo;
                }
                
                // Looks up the owner's building of the original type at the new level; if there is
                // none, the previous restore target is kept.
                var castInfo = FindCastInfo(pointinfo.GetOwner(), changedParameters.level, changedParameters.type);
                if (castInfo == null) return;

                this.castedPoints[pointinfo] = castInfo;
            }

            private BuildingInfo FindCastInfo(PointInfo currentPointInfo, PointInfo.Type castType)
            {
                if (currentPointInfo.baseModule.type == castType) return currentPointInfo.baseModule.buildingInfo;

                var owner = currentPointInfo.GetOwner();
                if (owner == null) return null;

                var playerInfo = owner.info;
                if (playerInfo == null) return null;

                var currentLevel = currentPointInfo.baseModule.level;
                // E.g. a level 3 point with maxCastLevel 2 gets a level 2 building; with the
                // default of -1 it stays at 3.
                var castLevel = this.info.maxCastLevel > 0 ? Mathf.Min(currentLevel, this.info.maxCastLevel) : currentLevel;

                return FindCastInfo(owner, castLevel, castType);
            }

            private static BuildingInfo FindCastInfo(Player player, int level, PointInfo.Type castType)
            {
                var heroInfo = player.heroInfo;
                if (heroInfo == null) return null;

                // Candidate buildings of the requested type from the player's race, hero, skin and
                // colour, sorted by ascending level.
                var castList = player.race.GetBuildingsList(heroInfo, player.skinIndex, player.info.color, delegate(BuildingInfo buildingInfo)
                    {
                        return buildingInfo.parameters.type == castType;
                    }).OrderBy(x => x.parameters.level).ToList();

                if (castList.Count == 0) return null;

                var maxLevel = level;
                var castResult = castList[0];
                // Keeps the highest level not above the requested one. E.g. with levels 1, 2 and
                // 3, a request for 2 gives level 2, and a request for 0 still gives level 1, since
                // the first entry is the fallback.
                for (int i = 1; i < castList.Count; i++)
                {
                    var castItem = castList[i];
                    if (castItem.parameters.level > maxLevel)
                    {
                        return castResult;
                    }

                    castResult = castItem;
                }
                
                return castResult;
            }

            public BuildingInfo OnCaught(PointInfo pointInfo)
            {
                BuildingInfo castInfo;
                if (this.castedPoints.TryGetValue(pointInfo, out castInfo) == false)
                {
                    // Points that were not converted keep their current building.
                    return pointInfo.baseModule.buildingInfo;
                }

                // Removed before restoring, so a change notification from the restore does not
                // update this entry.
                this.castedPoints.Remove(pointInfo);
                if (this.castedPoints.Count == 0) this.skillElement.Deactivate();
                
                pointInfo.baseModule.Upgrade_INTERNAL(castInfo, pointInfo.GetOwner(), 0, 0f, true, true);

                return castInfo;
            }
        }
    }
}
