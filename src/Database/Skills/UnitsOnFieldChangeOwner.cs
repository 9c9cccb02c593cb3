/*
 * Hands every unit the filter picks at the skill position to one new owner: the neutral player,
 * the ally GetAlly returns for the first picked unit's owner, or battle.players.me.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay;
    using Gameplay.Modules.Units;

    public class UnitsOnFieldChangeOwner : UnitsFilter<UnitsOnFieldChangeOwner> {

        public enum NewOwner : int {
            
            Neutral,
            FirstAlly,
            Me,
            
        }
        
        public NewOwner newOwner;

        protected override void OnActivate()
        {
            var units = this.GetUnits(this.skillItem.position);
            // Returning on an empty list also keeps units[0] from being read for FirstAlly.
            if (units.Count == 0) return;

            Player newOwner = null;
            if (this.newOwner == NewOwner.Neutral) newOwner = this.battle.players.neutral;
            else if (this.newOwner == NewOwner.FirstAlly) newOwner = this.battle.players.GetAlly(units[0].owner);
            else if (this.newOwner == NewOwner.Me) newOwner = this.battle.players.me;
            foreach (var unit in units) {
                unit.ChangeOwnerTo(newOwner);
            }

        }

    }
    
}
