/*
 * Assigns per-object effect resources to the visual effects of skill items that spend energy. Each
 * resource is chosen by matching the effect's visibility filter against the configured list.
 */
using System.Linq;
using BRINOLIO.Database.EnergySkills.Modificators;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillActiveEveryObjectVisualEffect : SkillVisualEffectModificatorBase {

        public VisualEffectData[] visualEffects;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                if (item.isSpendsEnergy == false) continue;
                foreach (var activeModificator in item.modificators) {
                    var visualEffectsList = activeModificator.visualEffects;
                    foreach (var visualEffect in visualEffectsList) {
                        // The first configured entry with an equal visibleFilter wins, so later
                        // duplicates are ignored. With no match, the effect keeps whatever
                        // per-object resource it already had.
                        var effect = visualEffects.FirstOrDefault(x => x.visibleFilter == visualEffect.visibleFilter);
                        if (effect == null) continue;
                        visualEffect.everyObjectEffectResource = effect.effectResource;
                    }
                }
            }
        }
    }
}
