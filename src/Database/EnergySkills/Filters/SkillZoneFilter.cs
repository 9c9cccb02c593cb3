/*
 * Selects units of allowed owners by the map zones they occupy, with no range test. GetUnits walks
 * every unit of each group that passes the owner filter and skips fake groups unless asked. It
 * keeps units whose zone bits match zoneType under matchType; the position argument takes no part
 * in the selection. startRange is fixed at 0 and InRange always fails.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Skills;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public class SkillZoneFilter : SkillFilterBase
    {
        [Header("Units Filter")]
        [BitMask(typeof(ZoneType))]
        public ZoneType zoneType;

        public PlayersFilter ownerFilter;

        public ZoneMatchType matchType = ZoneMatchType.Any;

        /// <summary>
        /// Any keeps a unit that shares at least one selected zone bit; All needs every selected
        /// bit. For example, with two bits selected, a unit in only one of those zones passes Any
        /// but not All.
        /// </summary>
        public enum ZoneMatchType
        {
            Any = 0,
            All = 1
        }

        public override float startRange
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public override List<IModifiable> GetObjects(SkillElement element, float timeShift = 0.0f)
        {
            return GetUnits(element, element.mousePosition);
        }

        public override List<IModifiable> GetObjects(SkillElement element, Vector2 position, float timeShift = 0.0f)
        {
            return GetUnits(element, position);
        }

        public override bool InRange(Vector2 position, Vector2 center)
        {
            return false;
        }

        public List<IModifiable> GetUnits(SkillElement element, Vector2 position, bool withFakeUnits = false)
        {
            const bool inOrOut = true;

            var allGroups = Battle.current.units.GetFilteredGroup(group => SkillFilterBase.InAlliance(element.owner, group.owner, ownerFilter) == inOrOut);

            var result = new List<IModifiable>();

            for (int i = 0; i < allGroups.Count; i++)
            {
                var group = allGroups[i];
                if (group.isFake && withFakeUnits == false) continue;

                var unit = group.units.first;
                while (unit != null)
                {

                    var curUnit = unit;
                    // The next link is read first, so the walk advances regardless of the switch
                    // outcome.
                    unit = unit.next;
                    switch (matchType)
                    {
                        case ZoneMatchType.Any:
                            if ((curUnit.zone & zoneType) != 0)
                                result.Add(curUnit);

                            break;

                        case ZoneMatchType.All:
                            // With zoneType 0 the All test holds for every unit, while the Any
                            // test holds for none.
                            if ((curUnit.zone & zoneType) == zoneType)
                                result.Add(curUnit);

                            break;
                    }
                }
            }

            return result;
        }
    }
}
