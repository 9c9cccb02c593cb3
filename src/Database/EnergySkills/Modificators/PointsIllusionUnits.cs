/*
 * Makes the next group sent from a target point fake after the skill is used, then ends the
 * effect. The group's needCount is taken from the source point's value. The local player and
 * allies of the group's owner see it blinking between minAlpha and maxAlpha, while everyone else
 * sees it fully opaque. The skill element deactivates this modificator right after the first
 * group, so only one group is affected.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators {
    using System;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using static BRINOLIO.Gameplay.Modules.PlayersModule;
    using BRINOLIO.Gameplay.Modules.Units;
    using UnityEngine;
    
    /// <summary>
    /// Add illusion effect to produced units.
    /// </summary>
    [Serializable]
    public class PointsIllusionUnits : SkillPointModificatorInfoBase {

        /// <summary>
        /// Lower bound of the blink, also used as the starting alpha; these values are used only
        /// for viewers who are allies or the owner.
        /// </summary>
        public float minAlpha = 0.3f;
        
        public float maxAlpha = 0.6f;
        
        /// <summary>
        /// Blink period handed to the group as fakeBlinkPeriod.
        /// </summary>
        public float blinkPeriod = 0.5f;

        /// <summary>
        /// Create modificator instance.
        /// </summary>
        /// <returns>Instance of modificator.</returns>
        public override ModificatorBase Create() {
            
            return new Modificator(this);
        
        }

        public class Modificator : PointsModificatorBase {

            PointsIllusionUnits info;

            public Modificator(PointsIllusionUnits infoBase) : base(infoBase) {
                info = infoBase;
            }

            public override ModificatorBase Clone() {

                var clone = base.Clone() as Modificator;
                if (clone == null) return null;

                clone.info = info;

                return clone;

            }

            public override void OnUnitsMoved(UnitGroup group) {
                
                base.OnUnitsMoved(group);
                
                // Groups that move before use are left unchanged.
                if (isUsed == false) return;
                
                group.isFake = true;
                // The cast truncates the point's value, so 12.9 gives a needCount of 12.
                group.needCount = (int) group.fromPoint.baseModule.value;
                
                // The check asks whether the local player, compared with the group's owner, falls
                // within AlliesAndMe.
                if (Battle.current.players.CompareMyRelations(Battle.current.players.me, group.owner, PlayersFilter.AlliesAndMe) == true) {
                    
                    group.fakeAlphaMultiplier = info.minAlpha;
                    group.minFakeAlpha = info.minAlpha;
                    group.maxFakeAlpha = info.maxAlpha;
                    group.fakeBlinkPeriod = info.blinkPeriod;
                    
                } else {

                    // Other viewers see the fake group at full alpha.
                    group.fakeAlphaMultiplier = 1f;
                    
                }
                
                // Deactivating right away ensures only this first group is made fake.
                skillElement.Deactivate(this);
                
            }
            
        }
        
    }
    
}
