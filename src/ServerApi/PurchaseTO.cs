/*
 * Holds a purchase id, purchased and visibleInShop flags, an availableTillTs value and saleSecs.
 */
namespace BRINOLIO.ServerApi
{
    public class PurchaseTO : ModelTO
    {
        public string id;
        public bool purchased;
        public bool visibleInShop;
        public long availableTillTs;
        public int saleSecs;
    }
}
