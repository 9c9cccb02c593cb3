/*
 * Store services for the editor and Android: the null one adds nothing to StoreService, while the
 * Android one sends each purchase to the server via NetworkManager.Purchase and, on success,
 * confirms it with the store controller and notifies listeners, or else reports failure and still
 * confirms it.
 */
using BRINOLIO.ServerApi;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BRINOLIO.Managers
{
    public class NullStoreService : StoreService
    {

    }
    public class AndroidStoreService : StoreService
    {
        public override bool DoRestore(Action<bool> onComplete)
        {
            return false;
        }

        public override void DoProcessPurchase(Product product)
        {
            NetworkManager.Purchase(product, (result) =>
            {
                Debug.Log("Processing purchase result: " + product.definition.id + " :: " + result.WithError());
                if (!result.WithError())
                {
                    // Restored purchases and subscriptions are not sent to analytics, so only
                    // fresh non-subscription purchases are counted.
                    if (!restoring)
                        if (product.definition.type != ProductType.Subscription)
                            UnityEngine.UI.Windows.Plugins.Analytics.Analytics.SendEvent("Shop", "Purchase",
                                "Confirmed", product.definition.id, 1);
                    controller.ConfirmPendingPurchase(product);
                    CallProductListener(product.definition.id, true);
                    UnregisterAllProductListener(product.definition.id);
                }
                else
                {
                    OnPurchaseFailed(product, PurchaseFailureReason.SignatureInvalid);
                    // Confirming on failure too closes the pending transaction, so the store does
                    // not leave it pending.
                    controller.ConfirmPendingPurchase(product);
                }
            });
        }

        public override void Configure(ConfigurationBuilder builder)
        {
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(@"YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        }
    }
}
