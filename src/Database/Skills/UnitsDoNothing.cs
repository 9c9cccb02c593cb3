/*
 * Unit filter element that adds no behaviour beyond UnitsFilter itself.
 */
namespace BRINOLIO.Database.Skills
{
    public class UnitsDoNothing : UnitsFilter<UnitsDoNothing> {

    }

}
