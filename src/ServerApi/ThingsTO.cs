/*
 * Holds arrays of things and slots plus a long lastMs.
 */
namespace BRINOLIO.ServerApi
{
    public class ThingsTO : ModelTO
    {
        public ThingTO[] things;
        public ThingSlotTO[] slots;
        public long lastMs;
    }
}
