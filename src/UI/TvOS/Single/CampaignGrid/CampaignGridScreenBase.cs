/*
 * Provides typed navigation from the campaign grid screen to MainScreen, CampaignMapScreen and the
 * ShopScreen function. Each public method only fixes the hide, hideWait and async flags, and
 * optionally a lambda that passes parameters to the new window, then calls the private INTERNAL_
 * helper for its target. The main and map helpers hand everything to WindowSystemFlow.DoFlow with
 * a fixed pair of ids. The shop helper performs the transition itself: it looks up the attach
 * item, shows ShopScreen, optionally hooks the function-end callback, reports the transition and
 * hides this window.
 */
using System;
using BRINOLIO.UI.TvOS;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.UI.TvOS.Main;
using BRINOLIO.UI.TvOS.Single.CampaignMap;
using BRINOLIO.UI.Functions.ShopFunction.Shop;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.CloudCore.Cloud;
using UnityEngine.UI.Windows.Plugins.CloudCore.Utilities;
using UnityEngine.UI.Windows.Plugins.FirebaseCore;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.TvOS.Single.CampaignGrid {
    using System = global::System;
    using UnityEngine = global::UnityEngine;
    using Flow = UnityEngine.UI.Windows.Plugins.Flow;

    /// <summary>
    /// Base of CampaignGridScreen, which calls FlowHideMain on back and
    /// FlowWaitHideCampaignMap(info) for opened campaigns.
    /// </summary>
    public class CampaignGridScreenBase : SingleContainer {

        /// <summary>
        /// Name parts map to flags: plain Flow passes (false, false, false), Hide sets hide,
        /// WaitHide sets hide and hideWait, and Async sets async; for example FlowAsyncWaitHideMain
        /// passes (true, true, true).
        /// </summary>
        public virtual MainScreen FlowMain() {
            return this.INTERNAL_FlowMain(false, false, false);
        }
        public virtual MainScreen FlowHideMain() {
            return this.INTERNAL_FlowMain(true, false, false);
        }
        public virtual MainScreen FlowWaitHideMain() {
            return this.INTERNAL_FlowMain(true, true, false);
        }
        /// <summary>
        /// Async variants pass true as DoFlow's last argument, and their hide flags follow the same
        /// naming as the sync ones.
        /// </summary>
        public virtual MainScreen FlowAsyncMain() {
            return this.INTERNAL_FlowMain(false, false, true);
        }
        public virtual MainScreen FlowAsyncHideMain() {
            return this.INTERNAL_FlowMain(true, false, true);
        }
        public virtual MainScreen FlowAsyncWaitHideMain() {
            return this.INTERNAL_FlowMain(true, true, true);
        }
        /// <summary>
        /// Both optional callbacks default to null, so these wrappers pass nothing extra to the new
        /// MainScreen; the second id differs from the map route's (148 versus 149).
        /// </summary>
        private MainScreen INTERNAL_FlowMain(bool hide, bool hideWait, bool async, System.Action<MainScreen> onParametersPassCall = null, System.Action<MainScreen> onInstance = null) {
            return WindowSystemFlow.DoFlow<MainScreen>(this, 168, 148, hide, hideWait, onParametersPassCall, onInstance, async);
        }

        public virtual CampaignMapScreen FlowCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(false, false, false);
        }
        public virtual CampaignMapScreen FlowHideCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(true, false, false);
        }
        public virtual CampaignMapScreen FlowWaitHideCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(true, true, false);
        }
        public virtual CampaignMapScreen FlowAsyncCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(false, false, true);
        }
        public virtual CampaignMapScreen FlowAsyncHideCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(true, false, true);
        }
        public virtual CampaignMapScreen FlowAsyncWaitHideCampaignMap() {
            return this.INTERNAL_FlowCampaignMap(true, true, true);
        }
        /// <summary>
        /// Shared by every map wrapper below, and it forwards onParametersPassCall and onInstance
        /// to DoFlow unchanged.
        /// </summary>
        private CampaignMapScreen INTERNAL_FlowCampaignMap(bool hide, bool hideWait, bool async, System.Action<CampaignMapScreen> onParametersPassCall = null, System.Action<CampaignMapScreen> onInstance = null) {
            return WindowSystemFlow.DoFlow<CampaignMapScreen>(this, 168, 149, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        /// <summary>
        /// campaignMapInfo is captured in a lambda and handed to DoFlow as onParametersPassCall, so
        /// the new CampaignMapScreen receives it through OnParametersPass; a null info is passed on
        /// unchanged.
        /// </summary>
        public virtual CampaignMapScreen FlowCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(false, false, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        /// <summary>
        /// These overloads take the caller's onInstance first and forward it to DoFlow as the last
        /// callback, after the parameter lambda.
        /// </summary>
        public virtual CampaignMapScreen FlowCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(false, false, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }
        public virtual CampaignMapScreen FlowHideCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, false, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        public virtual CampaignMapScreen FlowHideCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, false, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }
        public virtual CampaignMapScreen FlowWaitHideCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, true, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        public virtual CampaignMapScreen FlowWaitHideCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, true, false, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }
        public virtual CampaignMapScreen FlowAsyncCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(false, false, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        public virtual CampaignMapScreen FlowAsyncCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(false, false, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }
        public virtual CampaignMapScreen FlowAsyncHideCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, false, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        public virtual CampaignMapScreen FlowAsyncHideCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, false, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }
        public virtual CampaignMapScreen FlowAsyncWaitHideCampaignMap(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, true, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo));
        }
        public virtual CampaignMapScreen FlowAsyncWaitHideCampaignMap(System.Action<CampaignMapScreen> onInstance, BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
            return this.INTERNAL_FlowCampaignMap(true, true, true, (CampaignMapScreen w) => w.OnParametersPass(campaignMapInfo), onInstance);
        }

        /// <summary>
        /// Routes object given to onFunctionEnds, pairing the shown ShopScreen with the exit index
        /// reported by its function callback.
        /// </summary>
        public class FlowFunctionShopFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {

            /// <summary>
            /// Both the window and the index go straight to the WindowRoutes base constructor.
            /// </summary>
            public FlowFunctionShopFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) { }

        }
        /// <summary>
        /// Shop wrappers have no async variants: only hide and hideWait vary, and onFunctionEnds
        /// may be null.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds);
        }
        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds);
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds);
        }
        public virtual ShopScreen FlowFunctionShopFunction() {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, null);
        }
        public virtual ShopScreen FlowHideFunctionShopFunction() {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, null);
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction() {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, null);
        }
        /// <summary>
        /// onParametersPassCall defaults to null for wrappers that pass no layout.
        /// </summary>
        private ShopScreen INTERNAL_FlowFunctionShopFunction(bool hide, bool hideWait, System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, System.Action<ShopScreen> onParametersPassCall = null) {
            // Stays null until one of the Show calls below assigns it.
            ShopScreen newWindow = null;
            // Looked up once with the same id pair later given to OnDoTransition, then reused for
            // both Show and Hide.
            UnityEngine.UI.Windows.AttachItem item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(168, 167);
            // Waiting hide: this window hides first and ShopScreen is shown only inside the Hide
            // callback. The returned newWindow is therefore set only if that callback runs before
            // Hide returns; otherwise the caller receives null.
            if (hide && hideWait) {
                this.Hide(delegate () {
                    if (onFunctionEnds != null) {
                        // With onFunctionEnds set, the function callback is registered on the
                        // shown window, so each finish wraps that window and its index in
                        // FlowFunctionShopFunctionRoutes.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<ShopScreen>((System.Action<ShopScreen>)((ShopScreen w) => {
                            // w is the ShopScreen instance passed to the show callback, and it is
                            // captured so the routes object refers to that instance.
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (System.Action<int>)((int index) => {onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));}));
                        }), item, onParametersPassCall);
                    } else {
                        // Without onFunctionEnds no function callback is registered; the cast
                        // gives the null the Action<ShopScreen> type for overload resolution.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<ShopScreen>((System.Action<ShopScreen>)null, item, onParametersPassCall);
                    }
                    // The transition is reported after the shop window is shown, with the attach
                    // item's index and the hide flag.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 168, 167, hide);
                }, item);
            } else {
                // Non-waiting path, also taken when hide is true but hideWait is false: the shop
                // is shown and the transition reported before this window starts to hide.
                if (onFunctionEnds != null) {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<ShopScreen>((System.Action<ShopScreen>)((ShopScreen w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (System.Action<int>)((int index) => {onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));}));
                    }), item, onParametersPassCall);
                } else {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<ShopScreen>((System.Action<ShopScreen>)null, item, onParametersPassCall);
                }
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 168, 167, hide);
                // The hide does not wait; with hide false, this window stays shown.
                if (hide) this.Hide(item);
            }
            // On the non-waiting path, Show has already assigned newWindow by this point.
            return newWindow;
        }
        /// <summary>
        /// Layout overloads pass shopLayout and onResult to the new ShopScreen through
        /// OnParametersPass, inside the parameter lambda handed to Show.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        public virtual ShopScreen FlowFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        public virtual ShopScreen FlowHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult));
        }
        /// <summary>
        /// Same as the layout overloads, with onClose passed as a third OnParametersPass argument.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }
        public virtual ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, onFunctionEnds, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }
        /// <summary>
        /// Overloads without onFunctionEnds pass null, so no function-end callback is registered.
        /// </summary>
        public virtual ShopScreen FlowFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(false, false, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }
        public virtual ShopScreen FlowHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(true, false, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }
        public virtual ShopScreen FlowWaitHideFunctionShopFunction(ShopLayout shopLayout, System.Action<bool> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(true, true, null, (ShopScreen w) => w.OnParametersPass(shopLayout, onResult, onClose));
        }

    }

}
