/*
 * Freezes the morale of the affected players while the modificator is active. OnActivate sets
 * isMoraleFrozen on each player after the base activation succeeds, and OnDeactivate clears it
 * before handing over to the base.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database.EnergySkills.Modificators
{

    public class PlayersFreezeMorale : SkillPlayersModificatorInfoBase
    {
        
        public class Modificator : PlayersModificatorBase
        {
            
            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
            {
                
            }

            public override bool OnActivate(IEnumerable<IModifiable> modifiable)
            {
                
                // If the base activation fails, no player is frozen.
                if (base.OnActivate(modifiable) == false) return false;

                for (int i = 0; i < this.players.Count; ++i)
                {

                    this.players[i].isMoraleFrozen = true;

                }

                return true;

            }

            public override bool OnDeactivate()
            {

                // The flag is cleared whatever it held before activation.
                for (int i = 0; i < this.players.Count; ++i)
                {

                    this.players[i].isMoraleFrozen = false;

                }
                
                return base.OnDeactivate();

            }

        }

        public override ModificatorBase Create()
        {

            return new Modificator(this);

        }

    }

}
