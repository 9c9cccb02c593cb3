/*
 * Defines a skill that calls ShowHideValue(false) on every affected point when used. It calls
 * ShowHideValue(false) again on each point as that point is deactivated.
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
    using Filters;

    [System.Serializable]
    public class PointsSpy : SkillPointModificatorInfoBase {

        public class Modificator : PointsModificatorBase {

            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase) {}

            protected override bool Use() {

                // When the base use fails, no point is touched.
                if (base.Use() == false) return false;

                for (int i = 0; i < this.points.Count; ++i) {

                    this.points[i].ShowHideValue(false);

                }

                return true;

            }

            /// <summary>
            /// The same call is made when a single point leaves the skill.
            /// </summary>
            protected override void OnPointDeactivated(PointInfo point) {

                point.ShowHideValue(false);

            }

        }

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

    }

}
