/*
 * Shop database entry keyed by clientId, which PurchasesManager.GetInfo searches on.
 */
using UnityEngine;

namespace BRINOLIO.Database
{
    public class ShopInfo : DatabaseItemBaseInfo<ShopInfo>
    {
        public int clientId;
    }
}
