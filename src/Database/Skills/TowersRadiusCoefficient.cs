/*
 * Changes the owner's tower radius coefficient with value.Eval on activation and value.EvalReverse
 * on deactivation, then calls UpdateInfo on each tower the owner holds.
 */
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class TowersRadiusCoefficient : SkillInfoElement<TowersRadiusCoefficient> {
        [Header("Data")]
        public FloatValue value = new FloatValue();

        public override float GetValue() { return owner.towersRadiusCoefficient; }

        protected override void OnActivate() {
            owner.towersRadiusCoefficient = value.Eval(GetValue());
            // Runs after the coefficient changes, so each tower updates with the new value.
            var towers = battle.gameplay.GetTowers(point => point.GetOwner() == owner);
            foreach (var point in towers) {
                point.towerModule.UpdateInfo();
            }
        }

        protected override void OnDeactivate() {
            owner.towersRadiusCoefficient = value.EvalReverse(GetValue());
            var towers = battle.gameplay.GetTowers(point => point.GetOwner() == owner);
            foreach (var point in towers) {
                point.towerModule.UpdateInfo();
            }
        }

        /// <summary>
        /// These are empty overrides: nothing runs here when a move begins or ends.
        /// </summary>
        protected override void OnMoveBegin() {
        }

        protected override void OnMoveEnd() {
        }
    }
}
