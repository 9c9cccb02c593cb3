/*
 * Holds an array of PurchaseTO entries together with a shared saleSecs value.
 */
namespace BRINOLIO.ServerApi
{
    public class UserShopTO : ModelTO
    {
        public PurchaseTO[] purchases;
        public int saleSecs;
    }
}
