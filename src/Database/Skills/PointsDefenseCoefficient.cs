/*
 * Adjusts the owner's points defense coefficient through the configured value on activation. On
 * deactivation it applies the reverse to the current coefficient, and the base step runs first in
 * both cases.
 */
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.Skills
{
    public class PointsDefenseCoefficient : SkillInfoElement<PointsDefenseCoefficient>
    {
        public FloatValue value = new FloatValue();
        public override float GetValue()
        {
            return owner.pointsDefenseCoefficient;
        }

        protected override void OnActivate()
        {
            base.OnActivate(); 
            owner.pointsDefenseCoefficient = value.Eval(GetValue());
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate(); 
            owner.pointsDefenseCoefficient = value.EvalReverse(GetValue());
        }
    }
}
