/*
 * Sets the mouse cursor effect resource on all visual effects of instantly activated items and
 * leaves other items untouched. Unlike the active-effect modificators, it does not check whether
 * the item spends energy.
 */
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Database.EnergySkills.Modificators;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillMouseRangeVisualEffect : SkillDataModificatorBase {

        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto rangeEffectResource;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                bool isInstant = false;
                // An item counts as instant when any of its activation conditions is a
                // SkillModificatorConditionInstant or derives from it.
                foreach (var modifyConditionInfoBase in item.activateConditionsInfo) {
                    if ((modifyConditionInfoBase as SkillModificatorConditionInstant) == null) continue;
                    isInstant = true;
                    break;
                }
                if (isInstant == false) continue;
                foreach (var visualEffect in item.visualEffects) {
                    visualEffect.mouseCursorEffectResource = this.rangeEffectResource;
                }
            }
        }
    }
}
