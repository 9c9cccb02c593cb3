/*
 * Carries an id and a count as two plain fields in a ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class BuyFairTO : ModelTO
    {
        public long id;
        public int count;
    }
}
