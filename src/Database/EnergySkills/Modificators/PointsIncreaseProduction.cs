/*
 * Multiplies the production speed coefficient of each target point while the skill is active. For
 * each point, the first entry in especialPoints whose type and level match supplies the factor;
 * otherwise productionSpeedCoefficient does. OnDeactivate divides by a factor chosen the same way,
 * but the choice is made again from the point's type and level at that moment. The effectForce
 * properties all read and write the default factor.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using UnityEngine;

    /// <summary>
    /// Increase production speed of target points.
    /// </summary>
    public class PointsIncreaseProduction : SkillPointModificatorInfoBase, IModifiableEffectForce {

        /// <summary>
        /// Special factors for chosen point types and levels, searched in list order so that the
        /// first match wins.
        /// </summary>
        public List<PointEspecialParam> especialPoints = new List<PointEspecialParam>();
        /// <summary>
        /// Default factor for points that match no special entry.
        /// </summary>
        public float productionSpeedCoefficient = 2f;
        
        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            return new Modificator(this);
        }

        public float effectForce { get { return this.productionSpeedCoefficient; } set { this.productionSpeedCoefficient = value; } }
        public float effectForceFromValue { get { return this.productionSpeedCoefficient; } set { this.productionSpeedCoefficient = value; } }  
        public float effectForceToValue { get { return this.productionSpeedCoefficient; } set { this.productionSpeedCoefficient = value; } }

        [Serializable]
        public class PointEspecialParam {

            public PointInfo.Type typeFilter;
            public int level;
            public float productionCoefficient = 1f;
            
            /// <summary>
            /// Returns false for a null point; otherwise both type and level must equal the entry's
            /// values.
            /// </summary>
            public bool TestPoint(PointInfo pointInfo) {
                
                if (pointInfo == null) return false;
                
                return pointInfo.baseModule.type == this.typeFilter &&
                       pointInfo.baseModule.level == this.level;
                
            }
            
        }
        
        public class Modificator : PointsModificatorBase {
            
            private readonly PointsIncreaseProduction info;
            
            public Modificator(PointsIncreaseProduction info) : base(info) {

                this.info = info;

            }

            protected override bool Use() {

                if (base.Use() == false) return false;
                
                for (int i = 0; i < this.points.Count; ++i) {

                    var point = this.points[i];
                    var values = point.houseModule;
                    // FirstOrDefault returns null when no entry matches, which selects the default
                    // factor.
                    var filteredItem = this.info.especialPoints.FirstOrDefault(x => x.TestPoint(point) == true);
                    if (filteredItem != null) {
                        // With a coefficient of 2 and a factor of 1.5, the coefficient becomes 3,
                        // and deactivation divides it back to 2.
                        values.values.productionSpeedCoefficient *= filteredItem.productionCoefficient;
                    } else {
                        values.values.productionSpeedCoefficient *= this.info.productionSpeedCoefficient;
                    }
                    
                }

                return true;
                
            }

            public override bool OnDeactivate() {
                
                for (int i = 0; i < this.points.Count; ++i) {

                    var point = this.points[i];
                    var values = point.houseModule;
                    // The match is repeated here, so the divisor comes from the point's type and
                    // level at deactivation time.
                    var filteredItem = this.info.especialPoints.FirstOrDefault(x => x.TestPoint(point) == true);
                    if (filteredItem != null) {
                        values.values.productionSpeedCoefficient /= filteredItem.productionCoefficient;
                    } else {
                        values.values.productionSpeedCoefficient /= this.info.productionSpeedCoefficient;
                    }
                    
                }
                
                // The base deactivation runs after every point's coefficient has been divided.
                return base.OnDeactivate();
                
            }
            
        }
        
    }

}
