/*
 * Pairs a members count with a takePart flag.
 */
namespace BRINOLIO.ServerApi
{
    public class StateTO : ModelTO
    {
        public int members;
        public bool takePart;
    }
}
