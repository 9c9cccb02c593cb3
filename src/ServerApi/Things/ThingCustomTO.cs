/*
 * Adds no fields to ThingDataBaseTO.
 */
namespace BRINOLIO.ServerApi.Things
{
    public class ThingCustomTO : ThingDataBaseTO
    {
    }
}
