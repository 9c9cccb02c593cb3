/*
 * Request to buy a hero, identified by heroId.
 */
namespace BRINOLIO.ServerApi
{
    public class BuyHeroTO : ModelTO
    {
        public int heroId;
    }
}
