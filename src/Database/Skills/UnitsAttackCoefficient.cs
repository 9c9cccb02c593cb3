/*
 * Scales the owning player's unitsAttackCoefficient while the element is active. Activation
 * replaces it with value.Eval of the current coefficient, and deactivation applies
 * value.EvalReverse to whatever the coefficient holds at that time.
 */
namespace BRINOLIO.Database.Skills
{
    using Values;

    public class UnitsAttackCoefficient : SkillInfoElement<UnitsAttackCoefficient>
    {

        public FloatValue value = new FloatValue();

        public override float GetValue() => this.owner.unitsAttackCoefficient;
        
        protected override void OnActivate()
        {
            base.OnActivate();
         
            this.owner.unitsAttackCoefficient = this.value.Eval(this.GetValue());
            
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            
            this.owner.unitsAttackCoefficient = this.value.EvalReverse(this.GetValue());

        }
        
    }
    
}
