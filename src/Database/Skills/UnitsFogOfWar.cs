/*
 * Unit filter element whose only own member is an empty constructor.
 */
namespace BRINOLIO.Database.Skills
{
    using BRINOLIO.Gameplay.Modules.Units;

    public class UnitsFogOfWar : UnitsFilter<UnitsFogOfWar> {

        public UnitsFogOfWar() {}


    }
    
}
