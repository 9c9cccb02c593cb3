/*
 * Replaces the owner filter of each item's target filter with the configured PlayersFilter,
 * dispatching on the filter's concrete type.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.Database.EnergySkills.Filters;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillOwnerFilter : SkillDataModificatorBase {

        public PlayersFilter filter;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                // Points and units filters receive it as ownerFilter, and players filters as
                // playerFilter. Any other filter type, or a null filter, is left unchanged.
                if (item.filter is SkillPointsFilter) {
                    ((SkillPointsFilter)item.filter).ownerFilter = this.filter;
                } else if (item.filter is SkillUnitsFilter) {
                    ((SkillUnitsFilter)item.filter).ownerFilter = this.filter;
                } else if (item.filter is SkillPlayersFilter) {
                    ((SkillPlayersFilter)item.filter).playerFilter = this.filter;
                }
            }
        }

    }
}
