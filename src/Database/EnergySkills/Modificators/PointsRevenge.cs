/*
 * Defines a skill whose modificator adds up the units its owner loses with reason
 * UnitsDeadByDefense. On each tick it sends that total as one attack on the first affected point,
 * but only while that point's owner is an enemy or neutral to the skill owner. Activation adds the
 * modificator to its owner and deactivation removes it again. The accumulated amount is the only
 * state beyond the base class, and Clone carries it over.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using UnityEngine.UI.Windows;

    public class PointsRevenge : SkillPointModificatorInfoBase {

        public class Modificator : PointsModificatorBase {

            /// <summary>
            /// Units lost to defense since the last release. It grows in OnUnitsLost and is reset
            /// to zero only after an attack is sent.
            /// </summary>
            private float accumulatedDamage;

            public Modificator(SkillModificatorInfoBase info) : base(info) {}

            public override bool OnActivate(IEnumerable<Skills.IModifiable> modifiable) {

                // The modificator is added to the owner only when base activation succeeds. A
                // failed base activation returns false with nothing registered.
                if (base.OnActivate(modifiable) == false) {

                    return false;

                }
                this.owner.AddModificator(this);
                return true;

            }

            public override bool OnDeactivate() {

                this.owner.RemoveModificator(this);
                return base.OnDeactivate();

            }

            public override ModificatorBase Clone() {
                
                var copy = base.Clone() as Modificator;
                if (copy == null) return null;

                copy.accumulatedDamage = this.accumulatedDamage;

                return copy;

            }
            
            /// <summary>
            /// Losses for any other reason go only to the base handler. For example, losing 3 and
            /// then 2 units to defense before the next tick leaves 5 to release.
            /// </summary>
            public override void OnUnitsLost(float count, PlayerStatistic.Key reason) {
                
                base.OnUnitsLost(count, reason);

                if (reason != PlayerStatistic.Key.UnitsDeadByDefense) return;

                this.accumulatedDamage += count;

            }

            public override void AdvanceTick(float deltaTime) {
                
                base.AdvanceTick(deltaTime);

                this.ReleaseDamage();
                
            }

            private void ReleaseDamage() {

                // Returns with nothing to do when no damage is stored or when there is no point to
                // hit.
                if (this.accumulatedDamage <= 0f) return;
                if (this.points == null) return;
                if (this.points.Count == 0) return;

                var playerModule = Battle.current.players;
                var point = this.points[0];
                // When the relation check fails, the method returns before the reset, so the
                // stored damage is kept and tried again on the next tick.
                if (playerModule.CompareMyRelations(this.owner, point.GetOwner(), PlayersModule.PlayersFilter.EnemiesAndNeutral) == false) return;

                float remainder;
                // The whole stored amount is sent with a coefficient of 1, and the remainder
                // output is not read afterwards.
                point.baseModule.Attack(this.accumulatedDamage, this.owner, 1f, out remainder, this, false);

                this.accumulatedDamage = 0f;

            }

        }

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

    }

}
