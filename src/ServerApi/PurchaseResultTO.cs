/*
 * Holds a purchase id together with a profileFlagsUpdate flag.
 */
namespace BRINOLIO.ServerApi
{
    using UnityEngine;

    public class PurchaseResultTO : ModelTO
    {
        public string id;
        public bool profileFlagsUpdate;
    }
}
