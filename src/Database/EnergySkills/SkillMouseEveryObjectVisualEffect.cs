/*
 * Gives the highlight per-object effect resource to every visual effect of items that activate
 * instantly. An item counts as instant when an instant condition appears among its activation
 * conditions.
 */
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Database.EnergySkills.Modificators;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillMouseEveryObjectVisualEffect : SkillVisualEffectModificatorBase {
        
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto everyObjectEffectResource;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                var isInstant = false;
                foreach (var activateModificator in item.activateConditionsInfo) {
                    // The as-cast also accepts subclasses of SkillModificatorConditionInstant, and
                    // a single match ends the scan.
                    if ((activateModificator as SkillModificatorConditionInstant) == null) continue;
                    isInstant = true;
                    break;
                }
                // Items without an instant condition keep their existing highlight resource.
                if (isInstant == false) continue;
                foreach (var visualEffect in item.visualEffects) {
                    visualEffect.onHilightEveryObjectEffectResource = this.everyObjectEffectResource;
                }
            }
        }
    }
}
