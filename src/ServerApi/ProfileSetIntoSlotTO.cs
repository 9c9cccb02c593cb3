/*
 * Pairs a slotId with a long objId, the same two fields as ThingSlotTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileSetIntoSlotTO : ModelTO
    {
        public int slotId;
        public long objId;
    }
}
