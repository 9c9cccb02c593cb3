/*
 * Calls Reverse on each unit the filter picks at the skill position, after the base activation
 * step.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay;
    using Gameplay.Modules.Units;

    public class UnitsOnFieldReverse : UnitsFilter<UnitsOnFieldReverse> {

        protected override void OnActivate()
        {
            base.OnActivate();

            var units = this.GetUnits(this.skillItem.position);
            if (units.Count == 0) return;
            
            foreach (var unit in units) {
                unit.Reverse();
            }

        }

    }
    
}
