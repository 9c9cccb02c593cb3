/*
 * Extends ThingDataBaseTO with three integers named p, li and r.
 */
namespace BRINOLIO.ServerApi.Things
{
    public class ThingSeasonTO : ThingDataBaseTO
    {
        public int p;
        public int li;
        public int r;
    }
}
