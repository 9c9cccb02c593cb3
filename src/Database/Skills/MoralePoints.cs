/*
 * Changes the owner's morale on activation and undoes it on deactivation, working either on raw
 * morale points or on the star level. GetValue reads the current amount in the chosen unit. Both
 * steps feed that amount through the configured value and write the result back with the setter
 * for the same unit.
 */
using UnityEngine;
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.Skills
{
    public class MoralePoints : SkillInfoElement<MoralePoints>
    {
        public enum MoraleType
        {
            Points,
            Stars
        }

        [Header("Morale Type")]
        public MoraleType moraleType = MoraleType.Points;

        [Header("Value")]
        public FloatWithPercentValue value = new FloatWithPercentValue();

        public override float GetValue()
        {
            switch (moraleType)
            {
                case MoraleType.Points:
                    {
                        return owner.GetMoralePoints();
                    }
                case MoraleType.Stars:
                    {
                        int level;
                        float progress;
                        owner.GetMoraleProgress(out level, out progress);
                        // Stars are the level plus the progress within it, so level 2 at half
                        // progress gives 2.5.
                        return level + progress;
                    }
                default:
                    {
                        return owner.GetMoralePoints();
                    }
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // A type other than Points or Stars changes nothing here, even though GetValue would
            // still read points.
            switch (moraleType)
            {
                case MoraleType.Points:
                    {
                        float newValue = value.Eval(GetValue());
                        owner.SetMoralePoints(newValue);
                        break;
                    }
                case MoraleType.Stars:
                    {
                        float newValue = value.Eval(GetValue());
                        // The fractional star value goes to SetMoraleLevel as is.
                        owner.SetMoraleLevel(newValue);
                        break;
                    }
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            switch (moraleType)
            {
                case MoraleType.Points:
                    {
                        // The reverse works on the morale as it is now rather than on a stored
                        // value, so changes made while the skill was active carry through.
                        float newValue = value.EvalReverse(GetValue());
                        owner.SetMoralePoints(newValue);
                        break;
                    }
                case MoraleType.Stars:
                    {
                        float newValue = value.EvalReverse(GetValue());
                        owner.SetMoraleLevel(newValue);
                        break;
                    }
            }
        }
    }
}
