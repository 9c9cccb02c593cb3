/*
 * Carries a single platform string in one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class MarketViewRequestTO : ModelTO
    {
        public string platform;
    }
}
