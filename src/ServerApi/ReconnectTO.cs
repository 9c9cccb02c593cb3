/*
 * Pairs a roomId with a lastTick, both held as long.
 */
namespace BRINOLIO.ServerApi
{
    public class ReconnectTO : ModelTO
    {
        public long roomId;
        public long lastTick;
    }
}
