/*
 * Holds a FloatValue, but GetValue always returns 1 and activation and deactivation change
 * nothing.
 */
namespace BRINOLIO.Database.Skills
{
    using Values;

    public class UnitsPopulationLimitCoefficient : SkillInfoElement<UnitsPopulationLimitCoefficient>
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
