/*
 * Pairs a slotId with a long objId, the shape that ThingsTO lists as slots.
 */
namespace BRINOLIO.ServerApi
{
    public class ThingSlotTO : ModelTO
    {
        public int slotId;
        public long objId;
    }
}
