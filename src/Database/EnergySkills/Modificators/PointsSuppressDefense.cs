/*
 * Defines a skill that adds supressDefenseCoefficient to each affected point's
 * suppressDefenseCoefficient when used and subtracts the same amount on deactivation. Because the
 * change is added and then removed, several active skills stack on one point. The three
 * effectForce properties all read and write this one coefficient.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using System;
    using Skills;

    [System.Serializable]
    public class PointsSuppressDefense : SkillPointModificatorInfoBase, IModifiableEffectForce {

        public class Modificator : PointsModificatorBase {

            public readonly PointsSuppressDefense info;
            public Modificator(PointsSuppressDefense info) : base(info) {

                this.info = info;

            }

            protected override bool Use() {

                if (base.Use() == false) return false;

                for (int i = 0; i < this.points.Count; ++i) {

                    var point = this.points[i];
                    // Adds rather than assigns, so other modifiers' contributions to the point
                    // stay in place.
                    point.baseModule.suppressDefenseCoefficient += info.supressDefenseCoefficient;

                }

                return true;

            }

            /// <summary>
            /// Reverses Use for each point in the current list. For example, with a coefficient of
            /// 0.3 a point goes from 0 to 0.3 and back to 0.
            /// </summary>
            public override bool OnDeactivate() {
                
                for (int i = 0; i < this.points.Count; ++i) {

                    var point = this.points[i];
                    point.baseModule.suppressDefenseCoefficient -= info.supressDefenseCoefficient;

                }

                return base.OnDeactivate();

            }

        }

        public float supressDefenseCoefficient;

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

        public float effectForce { get { return this.supressDefenseCoefficient; } set { this.supressDefenseCoefficient = value; } }

        public float effectForceFromValue { get { return this.supressDefenseCoefficient; } set { this.supressDefenseCoefficient = value; } }

        public float effectForceToValue { get { return this.supressDefenseCoefficient; } set { this.supressDefenseCoefficient = value; } }

    }

}
