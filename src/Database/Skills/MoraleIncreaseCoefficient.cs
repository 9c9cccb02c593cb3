/*
 * Changes the owner's morale increase coefficient through the configured value on activation. On
 * deactivation it applies that value's reverse to the coefficient as it stands then.
 */
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    public class MoraleIncreaseCoefficient : SkillInfoElement<MoraleIncreaseCoefficient>
    {
        public Database.Values.FloatValue value = new Values.FloatValue();

        public override float GetValue()
        {
            return owner.moraleIncreaseCoefficient;
        }

        protected override void OnActivate()
        {
            owner.moraleIncreaseCoefficient = value.Eval(GetValue());
        }

        protected override void OnDeactivate()
        {
            owner.moraleIncreaseCoefficient = value.EvalReverse(GetValue());
        }
    }
}
