using UnityEngine;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.Events;

namespace BRINOLIO.UI.TvOS.Single.CampaignMap {
    public class CampaignMapScreenBase : SingleContainer {

        #region FlowCampaignMapInfo
        /// <summary>
        /// Flow method For CampaignMapInfo
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo() {
            
            // Plain open: this screen stays visible and the call is synchronous.
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo() {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo() {
            
            // Wait variant: the flow is told to wait for this screen's hide transition before
            // moving on.
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:false);
            
        }
        /// <summary>
        /// Flow method For CampaignMapInfo
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo() {
            
            // The async flag only changes how DoFlow loads the target. The hide flags mean the
            // same as in the synchronous overloads.
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo() {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo() {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:true);
            
        }

        /// <summary>
        /// Common body for all CampaignMapInfo overloads. The public methods differ only in the
        /// three flags and in whether they pass data or an onInstance callback. Both callbacks
        /// default to null, so the overloads without parameters open the screen with no data
        /// passed.
        /// </summary>
        private BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen INTERNAL_FlowCampaignMapInfo(
            bool hide, bool hideWait, bool async,
            Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onParametersPassCall = null,
            Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance = null
        ) {
            // The number pair given here has to match the flow link for this target. CampaignGrid
            // and CarouselMovies use the same first number with a different second one.
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen>(
                this, 149, 119, hide, hideWait, 
                onParametersPassCall, onInstance, async);
        }

        /// <summary>
        /// Flow method For CampaignMapInfo
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            // Data is not passed directly but wrapped in a callback. mapInfo and onStart are
            // captured here and handed over only when the flow system calls onParametersPassCall
            // on the new screen.
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            // onInstance is forwarded separately from parameter passing, so a caller can get hold
            // of the new screen without replacing the data handoff.
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }
        /// <summary>
        /// Flow method For CampaignMapInfo
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:false, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            });
            
        }

        /// <summary>
        /// Flow method For CampaignMapInfo with hide at end and wait for transition complete with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(Action<BRINOLIO.UI.Menu.CampaignMapInfo.CampaignMapInfoScreen> onInstance, BRINOLIO.Database.MapBaseInfo mapInfo, System.Action<BRINOLIO.Managers.AIComplexity, int, int> onStart) {
            
            return this.INTERNAL_FlowCampaignMapInfo(hide:true, hideWait:true, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(mapInfo, onStart);
            }, onInstance:onInstance);
            
        }

        #endregion
        

        #region FlowCampaignGrid
        /// <summary>
        /// Flow method For CampaignGrid
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:false, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CampaignGrid with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowHideCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:true, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CampaignGrid with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowWaitHideCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:true, hideWait:true, async:false);
            
        }
        /// <summary>
        /// Flow method For CampaignGrid
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:false, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CampaignGrid with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncHideCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:true, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CampaignGrid with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen FlowAsyncWaitHideCampaignGrid() {
            
            return this.INTERNAL_FlowCampaignGrid(hide:true, hideWait:true, async:true);
            
        }

        /// <summary>
        /// Common body for the CampaignGrid overloads. No overload passes data or onInstance, so
        /// both callbacks are always null here.
        /// </summary>
        private BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen INTERNAL_FlowCampaignGrid(
            bool hide, bool hideWait, bool async,
            Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onParametersPassCall = null,
            Action<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen> onInstance = null
        ) {
            // The number pair used here must stay in step with the flow link for CampaignGrid.
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Single.CampaignGrid.CampaignGridScreen>(
                this, 149, 168, hide, hideWait, 
                onParametersPassCall, onInstance, async);
        }
        #endregion
        

        #region FlowCarouselMovies
        /// <summary>
        /// Flow method For CarouselMovies
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowHideCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:false);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowWaitHideCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:false);
            
        }
        /// <summary>
        /// Flow method For CarouselMovies
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncHideCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:true);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies() {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:true);
            
        }

        /// <summary>
        /// Common body for the CarouselMovies overloads. Callbacks default to null for the
        /// overloads without data.
        /// </summary>
        private BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen INTERNAL_FlowCarouselMovies(
            bool hide, bool hideWait, bool async,
            Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onParametersPassCall = null,
            Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance = null
        ) {
            // The number pair used here must stay in step with the flow link for CarouselMovies.
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen>(
                this, 149, 197, hide, hideWait, 
                onParametersPassCall, onInstance, async);
        }

        /// <summary>
        /// Flow method For CarouselMovies
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            // The Movies value is captured and passed to the screen only through OnParametersPass.
            // A null value is forwarded as it is, with no check here.
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowHideCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowHideCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowWaitHideCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowWaitHideCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:false, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }
        /// <summary>
        /// Flow method For CarouselMovies
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:false, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncHideCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncHideCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:false, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies(BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            });
            
        }

        /// <summary>
        /// Flow method For CarouselMovies with hide at end and wait for transition complete with onInstance call
        /// </summary>
        public virtual BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen FlowAsyncWaitHideCarouselMovies(Action<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen> onInstance, BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies data) {
            
            return this.INTERNAL_FlowCarouselMovies(hide:true, hideWait:true, async:true, onParametersPassCall:(w) => {
                w.OnParametersPass(data);
            }, onInstance:onInstance);
            
        }

        #endregion
        

        /// <summary>
        /// Route object handed to onFunctionEnds. It only forwards the window and the end index to
        /// WindowRoutes, and each call of the function-end callback builds a new one.
        /// </summary>
        public class FlowFunctionShopFunctionRoutes : WindowRoutes {
            public FlowFunctionShopFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) {}
        }

        #region FlowFunctionShopFunction
        /// <summary>
        /// Flow method For Function - ShopFunction
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            // No async variant exists for the shop. All six overloads map onto the hide and
            // hideWait flags alone.
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:onFunctionEnds);
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:onFunctionEnds);
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(Action<FlowFunctionShopFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:onFunctionEnds);
        }

        /// <summary>
        /// Flow method For Function - ShopFunction
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction() {
            // Passing null for onFunctionEnds means no function-end callback is registered, so the
            // shop's end route is never reported back to this screen.
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:null);
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction() {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:null);
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction() {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:null);
        }

        /// <summary>
        /// Common body for every shop overload. Unlike the other targets, this does not go through
        /// WindowSystemFlow.DoFlow and has no async option, because it must hook the function-end
        /// callback onto the new window. The pair of numbers used below must stay the same in
        /// GetAttachItem and in both OnDoTransition calls.
        /// </summary>
        private BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen INTERNAL_FlowFunctionShopFunction(
            bool hide,
            bool hideWait,
            System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds,
            Action<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen> onParametersPassCall = null
        ) {
            // The returned reference is only filled in by the assignments below. In the
            // wait-for-hide branch they run inside the Hide callback, so the caller gets a
            // non-null window only if that callback runs before Hide returns; otherwise this
            // method returns null and the window has to be reached through onParametersPassCall
            // instead.
            BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen newWindow = null;
            // The attach item is looked up once, before any branch, and shared by Hide, Show and
            // OnDoTransition, so all three act on the same link.
            var item = FlowSystem.GetAttachItem(149, 167);
            // Only the combination of hide and hideWait defers opening the shop until this screen
            // has finished hiding. Hide without wait and no hide at all both take the immediate
            // branch below, which differs only in whether Hide is called at the end.
            if (hide == true && hideWait == true) {
                // The same attach item is handed to Hide here and to Show and OnDoTransition
                // inside the callback, so the whole transition is tied to one flow link. Changing
                // the pair passed to GetAttachItem without changing the pair passed to
                // OnDoTransition would split them apart.
                this.Hide(() => {
                    if (onFunctionEnds != null) {
                        // The first argument to Show runs against the new window and is used here
                        // only to register the function-end callback. It is kept separate from
                        // onParametersPassCall, which carries the layout and result data into the
                        // shop.
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((w) => {
                            // Each time the shop function reports an end, a new routes object is
                            // built around that window and the reported index. The caller decides
                            // from those routes where to go next, so onFunctionEnds may run more
                            // than once if the shop reports more than once.
                            WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    } else {
                        // With no onFunctionEnds, nothing is registered, so the shop can still
                        // end, but this screen is never told which route it took.
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(null, item, onParametersPassCall);
                    }
                    // The transition is reported only after Show, so it always refers to the
                    // window that was just opened. It is passed the same hide flag, which is
                    // always true in this branch.
                    WindowSystem.OnDoTransition(item.index, 149, 167, hide);
                }, item);
            } else {
                // Immediate branch: the shop opens while this screen is still visible, whether or
                // not hide is set.
                if (onFunctionEnds != null) {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>((w) => {
                        WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new FlowFunctionShopFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                } else {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen>(null, item, onParametersPassCall);
                }
                // The transition is reported before this screen hides, which is the reverse of the
                // order in the waiting branch. The shop window already exists at this point, so
                // its returned reference is not null on this path.
                WindowSystem.OnDoTransition(item.index, 149, 167, hide);
                // This Hide gets no callback, so nothing waits for it to finish. The shop may be
                // fully shown while this screen is still fading out. This is the behaviour the
                // "hide at end" variants without "Wait" ask for.
                if (hide == true) this.Hide(item);
            }
            return newWindow;
        }

        /// <summary>
        /// Flow method For Function - ShopFunction
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            // shopLayout and onResult are captured and given to the shop through OnParametersPass.
            // onFunctionEnds is registered separately on the same window.
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                // Three-argument form: onClose is passed to the shop together with the layout and
                // result callback. How often it runs is decided by the shop screen.
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// This flow has onFunctionEnds callback parameter
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(System.Action<FlowFunctionShopFunctionRoutes> onFunctionEnds, BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:onFunctionEnds, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:false, hideWait:false, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:false, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }

        /// <summary>
        /// Flow method For Function - ShopFunction with hide at end and wait for transition complete
        /// </summary>
        public virtual BRINOLIO.UI.Functions.ShopFunction.Shop.ShopScreen FlowWaitHideFunctionShopFunction(BRINOLIO.UI.Functions.ShopFunction.Shop.ShopLayout shopLayout, System.Action<System.Boolean> onResult, System.Action onClose) {
            return this.INTERNAL_FlowFunctionShopFunction(hide:true, hideWait:true, onFunctionEnds:null, onParametersPassCall:(w) => {
                w.OnParametersPass(shopLayout, onResult, onClose);
            });
        }
        #endregion
        

    }

}
