/*
 * Request to buy a skin, identified by hero id and skin id.
 */
namespace BRINOLIO.ServerApi
{
    public class BuySkinTO : ModelTO
    {
        public int heroId;
        public string skinId;
    }
}
