/*
 * Scales the owning player's unitsShieldCoefficient while the element is active. Activation sets
 * it to value.Eval of the current coefficient, and deactivation sets it to value.EvalReverse of
 * the coefficient at that time.
 */
namespace BRINOLIO.Database.Skills
{
    using Values;

    public class UnitsShieldCoefficient : SkillInfoElement<UnitsShieldCoefficient>
    {

        public FloatValue value = new FloatValue();

        public override float GetValue() => this.owner.unitsShieldCoefficient;
        
        protected override void OnActivate()
        {
         
            this.owner.unitsShieldCoefficient = this.value.Eval(this.GetValue());
            
        }

        protected override void OnDeactivate()
        {
            
            this.owner.unitsShieldCoefficient = this.value.EvalReverse(this.GetValue());

        }
        
    }
    
}
