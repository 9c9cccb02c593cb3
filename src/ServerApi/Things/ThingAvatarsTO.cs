/*
 * Extends ThingDataBaseTO with an integer array of ids.
 */
namespace BRINOLIO.ServerApi.Things
{
    public class ThingAvatarsTO : ThingDataBaseTO
    {
        public int[] ids;
    }
}
