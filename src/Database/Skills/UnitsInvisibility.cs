/*
 * Unit filter element with an alphaValue field that defaults to 0.5; its activation only runs the
 * base step.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay.Modules.Units;

    public class UnitsInvisibility : UnitsFilter<UnitsInvisibility> {
        
        public float alphaValue = 0.5f;

        protected override void OnActivate()
        {
            base.OnActivate();
            
            
            
        }

    }
    
}
