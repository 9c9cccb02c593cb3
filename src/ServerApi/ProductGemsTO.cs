/*
 * Extends ProductTO with a gemsValue and the bestPrice and mostPopular flags.
 */
namespace BRINOLIO.ServerApi
{
    public class ProductGemsTO : ProductTO
    {
        public bool bestPrice;
        public bool mostPopular;
        public int gemsValue;
    }
}
