/*
 * Skill for a placeholder position whose modificator adds no behaviour beyond ModificatorBase;
 * Create builds that modificator, and CheckModifiable accepts any set of modifiables.
 */
#pragma warning disable
using System.Collections.Generic;
using BRINOLIO.Database.Skills;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PositionPlaceholder : SkillPlaceHolderModificatorInfoBase
    {
        
        public class Modificator : ModificatorBase
        {

            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
            {
                
            }
            
        }

        public virtual bool CheckModifiable(IEnumerable<IModifiable> modifiable)
        {

            return true;

        }

        public override ModificatorBase Create()
        {

            return new PositionPlaceholder.Modificator(this);

        }
        
    }

}
