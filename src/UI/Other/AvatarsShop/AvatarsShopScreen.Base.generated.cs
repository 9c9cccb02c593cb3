/*
 * Opens the shop screen from the avatars shop through the flow system. There is one public
 * overload for each mix of hide mode, optional end-of-function callback and optional shop
 * parameters. Every overload forwards to INTERNAL_FlowFunctionShopFunction and differs only in the
 * hide and hideWait flags and in the lambda that hands layout, result and close callbacks to the
 * new shop screen. The private method finds the flow attachment item for a fixed pair of ids,
 * shows the shop and records the transition. It hides this screen either before showing the shop
 * or right after.
 */
using UnityEngine;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Mobile.ShopConfirmation;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.AvatarsShop
{
    public class AvatarsShopScreenBase : Container
    {
        /// <summary>
        /// Route object handed to onFunctionEnds. It pairs the shop window, cast to
        /// IFunctionIteration, with the index that window reports through the registered function
        /// callback.
        /// </summary>
        public class FlowFunctionShopFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes { public FlowFunctionShopFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) {} }

        /// <summary>
        /// Shows the shop without hiding this screen and registers onFunctionEnds as the shop's
        /// function callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: null
            );
        }
        /// <summary>
        /// Shows the shop first, then hides this screen without waiting for that hide.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: null
            );
        }
        /// <summary>
        /// Hides this screen first and creates the shop only in the hide's completion callback, so
        /// the returned window is null unless that callback runs before Hide returns.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds)
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: null
            );
        }
        /// <summary>
        /// Same as the show overload with a callback, but no function callback is registered.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: null
            );
        }
        /// <summary>
        /// Show then hide, with no function callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: null
            );
        }
        /// <summary>
        /// Wait-for-hide variant with no function callback; the return value follows the same null
        /// rule as the wait-for-hide overload with a callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction()
        {
            return INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: null, 
                onParametersPassCall: null
            );
        }

        /// <summary>
        /// Shared body of every overload. Only hide and hideWait both true take the wait path. For
        /// example, hide false with hideWait true falls to the else branch and behaves like a plain
        /// show, since hideWait is never read on its own.
        /// </summary>
        private BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen INTERNAL_FlowFunctionShopFunction(bool hide, bool hideWait, System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen> onParametersPassCall = null)
        {
            // Captured by the hide callback below, which is why the wait path can leave it null at
            // return.
            BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen newWindow = null;
            
            // The attachment is looked up with the same two ids later passed to OnDoTransition,
            // and it is also handed to Hide in both paths.
            var item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(202, 203);
            if (hide == true && hideWait == true)
            {
                // Everything inside runs when the hide completes: the shop is shown and then the
                // transition is recorded.
                this.Hide(() => {
                    if (onFunctionEnds != null) {
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(
                            onBeforeCreateMethod: w =>
                            {
                                // Wraps each reported index in a route object together with the
                                // window, then calls onFunctionEnds.
                                UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                    onFunctionEnds(new AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes((UnityEngine.UI.Windows.IFunctionIteration)w, index));
                                });
                            },
                            attachItem: item,
                            onParametersPassCall: onParametersPassCall
                        );
                    } else {
                        // Without onFunctionEnds no callback is registered, and null fills the
                        // first argument.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(
                            null,
                            attachItem: item,
                            onParametersPassCall: onParametersPassCall
                        );
                    }
                    // Records the transition after the shop is shown, passing hide, which is true
                    // on this path.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 202, 203, hide);
                }, attachItem: item);
            }
            else
            {
                // Same registration choice as the wait path, but the shop is shown at once.
                if (onFunctionEnds != null) {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(
                        onBeforeCreateMethod: w =>
                        {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes((UnityEngine.UI.Windows.IFunctionIteration)w, index));
                            });
                        },
                        attachItem: item,
                        onParametersPassCall: onParametersPassCall
                    );
                } else {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(
                        null,
                        attachItem: item,
                        onParametersPassCall: onParametersPassCall
                    );
                }
                // Here the shop is shown and the transition recorded before this screen hides, the
                // reverse of the wait path, where the hide comes first.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 202, 203, hide);
                if (hide == true) this.Hide(item);
            }

            return newWindow;
        }

        /// <summary>
        /// Passes shopLayout and onResult to the shop screen's two-argument OnParametersPass
        /// through a lambda that captures both.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }
        /// <summary>
        /// Show then hide, passing layout and result callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }
        /// <summary>
        /// Hides first, then shows the shop with layout and result callback; it may return null, as
        /// described for the wait path.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }


        /// <summary>
        /// Layout and result callback without a function callback; the avatars shop purchase flow
        /// calls this overload.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }
        /// <summary>
        /// Show then hide, layout and result only.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }
        /// <summary>
        /// Wait-for-hide, layout and result only.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult)
            );
        }

        /// <summary>
        /// Adds onClose, forwarded through the three-argument OnParametersPass alongside layout and
        /// result.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }
        /// <summary>
        /// Show then hide, forwarding layout, result and close callbacks.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }
        /// <summary>
        /// Hide first, then show with layout, result and close callbacks.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<AvatarsShopScreenBase.FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: onFunctionEnds, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }


        /// <summary>
        /// Layout, result and close callbacks without a function callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: false,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }
        /// <summary>
        /// Show then hide with the three callbacks and no function callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: false,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }
        /// <summary>
        /// Wait-for-hide with the three callbacks and no function callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose)
        {
            return this.INTERNAL_FlowFunctionShopFunction(
                hide: true,
                hideWait: true,
                onFunctionEnds: null, 
                onParametersPassCall: w => w.OnParametersPass(shopLayout, onResult, onClose)
            );
        }


    }
}
