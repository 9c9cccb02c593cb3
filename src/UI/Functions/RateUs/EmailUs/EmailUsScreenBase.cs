/*
 * Generated flow helpers that move from this screen to ResultScreen through
 * WindowSystemFlow.DoFlow. Each public variant fixes one combination of the hide, hideWait and
 * async flags and returns the ResultScreen that DoFlow gives back. All of them share
 * INTERNAL_FlowResult.
 */
namespace BRINOLIO.UI.Functions.RateUs.EmailUs
{
    using UnityEngine.UI.Windows;

    public class EmailUsScreenBase : RateUsContainer
    {
        #region FUNCTIONS
        /// <summary>
        /// In the names, Hide sets hide, Wait also sets hideWait, and Async sets async;
        /// FlowHideResult is the one EmailUsScreen calls.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowResult() { return this.INTERNAL_FlowResult(hide: false, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: false, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowWaitHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: true, async: false); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncResult() { return this.INTERNAL_FlowResult(hide: false, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: false, async: true); }
        public virtual BRINOLIO.UI.Functions.RateUs.Result.ResultScreen FlowAsyncWaitHideResult() { return this.INTERNAL_FlowResult(hide: true, hideWait: true, async: true); }
        /// <summary>
        /// The two callbacks stay null here because no public variant passes them, and the integer
        /// pair given to DoFlow is fixed for this transition.
        /// </summary>
        private BRINOLIO.UI.Functions.RateUs.Result.ResultScreen INTERNAL_FlowResult(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Functions.RateUs.Result.ResultScreen>(this, 182, 183, hide, hideWait, onParametersPassCall, onInstance, async); }
        #endregion

    }
}
