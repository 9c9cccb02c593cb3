/*
 * Pairs a long tick with an integer slotIndex.
 */
namespace BRINOLIO.ServerApi
{
    public class SkillUseTO : ModelTO
    {
        public long tick;
        public int slotIndex;
    }
}
