/*
 * Changes the level of each target point by a signed number of steps when the skill is used. A
 * positive upgradeValue calls IncreaseLevel that many times, a negative one calls DecreaseLevel
 * that many times, and zero changes nothing. OnDeactivate is not overridden, so these changes are
 * not undone here.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using BRINOLIO.Database.Values;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
    using UnityEngine;

    /// <summary>
    ///  Increase level of target points.
    /// </summary>
    public class PointsIncreaseLevel : SkillUnitsModificatorInfoBase {

        /// <summary>
        /// Signed step count: positive raises the level, negative lowers it, and zero returns
        /// success without touching any points.
        /// </summary>
        public int upgradeValue = 1;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            
            return new Modificator(this);
        
        }
        
        public class Modificator : PointsModificatorBase {
            
            public Modificator(PointsIncreaseLevel info) : base(info) {

                this.info = info;

            }

            public PointsIncreaseLevel info { get; private set; }

            protected override bool Use() {

                if (base.Use() == false) return false;

                if (this.info.upgradeValue == 0) return true;
                
                for (int i = 0; i < this.points.Count; ++i) {

                    var product = this.points[i].baseModule;
                    
                    if (this.info.upgradeValue < 0) {
                        
                        // With -2, j takes the values -2 and -1, so DecreaseLevel is called twice.
                        for (int j = this.info.upgradeValue; j < 0; ++j) {
                            product.DecreaseLevel();
                        }

                    } else {
                        
                        // With 3, IncreaseLevel is called three times on each point.
                        for (int j = 0; j < this.info.upgradeValue; ++j) {
                            product.IncreaseLevel();   
                        }
                        
                    }

                }

                return true;

            }
            
            public override ModificatorBase Clone() {
                
                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                // The clone shares the same configuration object.
                clone.info = this.info;

                return clone;
                
            }

        }
        
    }
    
}
