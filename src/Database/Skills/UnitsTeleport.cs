/*
 * Teleports each unit the filter picks at the skill position to the point its route's GetFrom
 * returns for the unit's current direction.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay;

    public class UnitsTeleport : UnitsFilter<UnitsTeleport> {

        protected override void OnActivate()
        {
            base.OnActivate();

            var units = this.GetUnits(this.skillItem.position);
            foreach (var unit in units) {
                unit.TeleportTo(unit.route.GetFrom(unit.direction));
            }
            
        }

    }
    
}
