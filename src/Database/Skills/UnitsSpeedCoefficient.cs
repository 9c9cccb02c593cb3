/*
 * Holds a FloatValue; GetValue always returns 1, and activation and deactivation do nothing.
 */
namespace BRINOLIO.Database.Skills
{
    using Values;

    public class UnitsSpeedCoefficient : SkillInfoElement<UnitsSpeedCoefficient>
    {

        public FloatValue value = new FloatValue();

        public override float GetValue() => 1f;
        
        protected override void OnActivate()
        {

        }

        protected override void OnDeactivate()
        {
            
        }
        
    }
    
}
