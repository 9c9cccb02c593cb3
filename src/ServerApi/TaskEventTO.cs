/*
 * Pairs a long id with an integer weight.
 */
namespace BRINOLIO.ServerApi
{
    public class TaskEventTO : ModelTO
    {
        public long id;
        public int weight;
    }
}
