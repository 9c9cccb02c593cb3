/*
 * Scales the owner's points production speed coefficient with value.Eval on activation and undoes
 * it with value.EvalReverse on deactivation, each time reading the current coefficient through
 * GetValue.
 */
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.Skills {
    public class PointsProductionSpeedCoefficient : SkillInfoElement<PointsProductionSpeedCoefficient> {
        public FloatValue value = new FloatValue();

        public override float GetValue() { return owner.pointsProductionSpeedCoefficient; }

        protected override void OnActivate() {
            owner.pointsProductionSpeedCoefficient = value.Eval(GetValue());
        }

        protected override void OnDeactivate() {
            owner.pointsProductionSpeedCoefficient = value.EvalReverse(GetValue());
        }
    }
}
