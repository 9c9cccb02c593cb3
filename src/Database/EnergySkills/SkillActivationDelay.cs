/*
 * Overwrites the extra activation delay on every modificator of every item in a skill with one
 * configured value. No Operation is applied, so earlier delays are replaced rather than combined.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.EnergySkills {
    public class SkillActivationDelay : SkillDataModificatorBase {

        public float activationDelay;

        public override void Apply(SkillData skill) {
            for (var i = 0; i < skill.items.Length; ++i) {
                var item = skill.items[i];
                for (var j = 0; j < item.modificators.Length; ++j) {
                    var modificator = item.modificators[j];
                    modificator.additionalActivationDelay = this.activationDelay;
                }
            }
        }
    }
}
