/*
 * Scales each target point's personal defence value while the skill is active. Use passes the
 * current value through FloatWithPercentValue.Eval, and OnDeactivate passes the value at that time
 * through EvalReverse, point by point over the same points list. The effectForce properties expose
 * the value, fromValue and toValue of that FloatWithPercentValue for outside tuning.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using BRINOLIO.Database.Values;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
    using UnityEngine;

    /// <summary>
    /// Effect personal defence value of points.
    /// </summary>
    [Serializable]
    public class PointsDefenseCoefficient : SkillPointModificatorInfoBase, IModifiableEffectForce {

        /// <summary>
        /// Transformation applied to the defence value, with forward Eval on use and EvalReverse on
        /// deactivation.
        /// </summary>
        public FloatWithPercentValue value = new FloatWithPercentValue();
        
        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            
            return new Modificator(this);
        
        }
        
        public float effectForce { get { return this.value.value; } set { this.value.value = value; } }
        public float effectForceFromValue { get { return this.value.fromValue; } set { this.value.fromValue = value; } }
        public float effectForceToValue { get { return this.value.toValue; } set { this.value.toValue = value; } }  
        
        public class Modificator : PointsModificatorBase {
            
            public Modificator(PointsDefenseCoefficient info) : base(info) {

                this.info = info;

            }

            /// <summary>
            /// The private setter lets Clone hand the same configuration object to the copy.
            /// </summary>
            public PointsDefenseCoefficient info { get; private set; }

            protected override bool Use() {

                if (base.Use() == false) return false;
                
                for (int i = 0; i < this.points.Count; ++i) {

                    var product = this.points[i].baseModule;
                    // Eval receives the current value, so the result builds on whatever other
                    // effects have already set.
                    product.personalDefenceValue = this.info.value.Eval(product.personalDefenceValue);

                }

                return true;
                
            }

            public override bool OnDeactivate() {

                for (int i = 0; i < this.points.Count; ++i) {

                    var pointInfo = this.points[i];
                    var point = pointInfo.baseModule;
                    // This runs before base.OnDeactivate, while this.points still holds the
                    // targets.
                    point.personalDefenceValue = this.info.value.EvalReverse(point.personalDefenceValue);

                }
                
                return base.OnDeactivate();

            }
            
            public override ModificatorBase Clone() {
                
                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                // The clone shares the configuration object; nothing in it is copied.
                clone.info = this.info;

                return clone;
                
            }
            
        }

    }

}
