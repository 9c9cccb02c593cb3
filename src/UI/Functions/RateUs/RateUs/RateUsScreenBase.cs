/*
 * Generated flow helpers that lead from the rating screen to three targets, StoreScreen,
 * EmailUsScreen and ResultScreen, each through WindowSystemFlow.DoFlow. Each target has six public
 * virtual variants covering the hide, hideWait and async flags, plus one private INTERNAL method
 * that holds its call. RateUsScreen uses FlowHideStore, FlowHideEmailUs, FlowHideResult and
 * FlowResult.
 */
namespace BRINOLIO.UI.Functions.RateUs.RateUs
{
    using UnityEngine.UI.Windows;

    public class RateUsScreenBase : RateUsContainer
    {
        #region FUNCTIONS
        /// <summary>
        /// This plain variant passes hide, hideWait and async all as false, so this screen stays
        /// shown.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowStore() { return this.INTERNAL_FlowStore(hide: false, hideWait: false, async: false); }
        /// <summary>
        /// Hides this screen as the store opens; used after a rating above three.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowHideStore() { return this.INTERNAL_FlowStore(hide: true, hideWait: false, async: false); }
        /// <summary>
        /// Also sets hideWait, so DoFlow is asked to wait on the hide.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowWaitHideStore() { return this.INTERNAL_FlowStore(hide: true, hideWait: true, async: false); }
        /// <summary>
        /// The Async variants pass async as true, with the same hide choices as the three above.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowAsyncStore() { return this.INTERNAL_FlowStore(hide: false, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowAsyncHideStore() { return this.INTERNAL_FlowStore(hide: true, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Store.StoreScreen FlowAsyncWaitHideStore() { return this.INTERNAL_FlowStore(hide: true, hideWait: true, async: true); }
        /// <summary>
        /// Both callbacks stay null because no variant passes them. Apart from the type argument,
        /// the integer pair 180, 181 is what sets this transition apart from the other two.
        /// </summary>
        private BRINOLIO.UI.Functions.RateUs.Store.StoreScreen INTERNAL_FlowStore(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Functions.RateUs.Store.StoreScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Functions.RateUs.Store.StoreScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Functions.RateUs.Store.StoreScreen>(this, 180, 181, hide, hideWait, onParametersPassCall, onInstance, async); }

        /// <summary>
        /// The same six-variant pattern applies for the mail screen; FlowHideEmailUs is used for
        /// ratings of three or fewer.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowEmailUs() { return this.INTERNAL_FlowEmailUs(hide: false, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowHideEmailUs() { return this.INTERNAL_FlowEmailUs(hide: true, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowWaitHideEmailUs() { return this.INTERNAL_FlowEmailUs(hide: true, hideWait: true, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowAsyncEmailUs() { return this.INTERNAL_FlowEmailUs(hide: false, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowAsyncHideEmailUs() { return this.INTERNAL_FlowEmailUs(hide: true, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen FlowAsyncWaitHideEmailUs() { return this.INTERNAL_FlowEmailUs(hide: true, hideWait: true, async: true); }
        /// <summary>
        /// Shares the first integer with the other transitions and uses 182 as its second.
        /// </summary>
        private BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen INTERNAL_FlowEmailUs(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Functions.RateUs.EmailUs.EmailUsScreen>(this, 180, 182, hide, hideWait, onParametersPassCall, onInstance, async); }

        /// <summary>
        /// The result variants are reached on decline and, through FlowResult after the hide, when
        /// the rating version was already answered.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowResult() { return this.INTERNAL_FlowResult(hide: false, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowWaitHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: true, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncResult() { return this.INTERNAL_FlowResult(hide: false, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncWaitHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: true, async: true); }
        /// <summary>
        /// Uses 183 as its second integer; EmailUsScreenBase reaches the same type with the pair
        /// 182, 183.
        /// </summary>
        private BRINOLIO.UI.Functions.RateUs.Result.ResultScreen INTERNAL_FlowResult(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen>(this, 180, 183, hide, hideWait, onParametersPassCall, onInstance, async); }
        #endregion

    }
}
