/*
 * Runs the same matching pass as the per-object variant but writes the range effect resource. Only
 * items that spend energy are touched, and each of their modificators' visual effects takes the
 * resource of the configured entry that shares its visibleFilter.
 */
using System.Linq;
using BRINOLIO.Database.EnergySkills.Modificators;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillActiveRangeVisualEffect : SkillVisualEffectModificatorBase {

        [SerializeField]
        public VisualEffectData[] visualEffects;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                if (item.isSpendsEnergy == false) continue;
                foreach (var activeModificator in item.modificators) {
                    var visualEffectsList = activeModificator.visualEffects;
                    foreach (var visualEffect in visualEffectsList) {
                        // Unmatched filters leave rangeEffectResource as it was, and if two
                        // entries share a filter only the first is used.
                        var effect = visualEffects.FirstOrDefault(x => x.visibleFilter == visualEffect.visibleFilter);
                        if (effect == null) continue;
                        visualEffect.rangeEffectResource = effect.effectResource;
                    }
                }
            }
        }
    }
}
