/*
 * Base of the four product types listed in ShopTO, holding ids, a byte type and an enabled flag.
 */
namespace BRINOLIO.ServerApi
{
    public class ProductTO : ModelTO
    {
        public string id;
        public string idSale;
        public int clientId;
        public byte type;
        public bool enabled;
    }
}
