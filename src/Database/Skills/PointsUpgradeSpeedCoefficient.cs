/*
 * Applies value.Eval to the owner's points upgrade coefficient on activation and value.EvalReverse
 * on deactivation, reading the current coefficient through GetValue each time.
 */
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.Skills {
    public class PointsUpgradeSpeedCoefficient : SkillInfoElement<PointsUpgradeSpeedCoefficient> {
        public FloatValue value = new FloatValue();

        public override float GetValue() { return owner.pointsUpgradeCoefficient; }

        protected override void OnActivate() {
            owner.pointsUpgradeCoefficient = value.Eval(GetValue());
        }

        protected override void OnDeactivate() {
            owner.pointsUpgradeCoefficient = value.EvalReverse(GetValue());
        }
    }
}
