/*
 * Disables target points while the skill is active. Use sets each point's isDisabled flag and
 * recalculates the owner's coefficients. It sends the point-deactivated notification only when the
 * flag was previously clear. OnDeactivate clears the flag and sends the activation notification
 * only if no other PointsDisable modificator remains on the point, so overlapping disables keep
 * the point off until the last one ends.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using UnityEngine;

    /// <summary>
    /// Disable target points.
    /// </summary>
    [Serializable]
    public class PointsDisable : SkillPointModificatorInfoBase {
        
        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            
            return new Modificator(this);
        
        }
        
        public class Modificator : PointsModificatorBase {

            /// <summary>
            /// Takes only the base info, since this effect has no settings of its own.
            /// </summary>
            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase) {}

            protected override bool Use() {

                if (base.Use() == false) return false;

                for (int i = 0; i < this.points.Count; ++i) {

                    var pointInfo = this.points[i];
                    // The old state is saved so the deactivation notice fires only on a real
                    // change from enabled to disabled.
                    var wasDisabled = pointInfo.baseModule.values.isDisabled;
                    pointInfo.baseModule.values.isDisabled = true;
                    // Coefficients are recalculated for every point, even one that was already
                    // disabled.
                    pointInfo.GetOwner().RecalculateCoefficients();
                    if (wasDisabled == false) {
                        pointInfo.GetOwner().OnPointDeactivated(pointInfo.baseModule.buildingInfo, pointInfo.GetPosition());
                    }

                }

                return true;

            }
            
            public override bool OnDeactivate() {

                for (int i = 0; i < this.points.Count; ++i) {

                    var pointInfo = this.points[i];
                    // The predicate excludes this instance; if any other disable modificator is
                    // still attached, the point stays disabled.
                    var isDisabled = pointInfo.HasAnyModificator<PointsDisable.Modificator>(x => x != this);

                    if (isDisabled == false) {

                        pointInfo.baseModule.values.isDisabled = false;
                        pointInfo.GetOwner().RecalculateCoefficients();
                        pointInfo.GetOwner().OnPointActivated(pointInfo.baseModule.buildingInfo, pointInfo.GetPosition());
                        
                    }

                }
                
                return base.OnDeactivate();
                
            }

        }

    }

}
