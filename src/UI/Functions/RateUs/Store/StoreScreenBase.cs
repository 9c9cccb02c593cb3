/*
 * Moves from the store screen to the result screen. The six public variants set three flags:
 * whether to hide this screen, whether to wait for that hide, and whether to open asynchronously.
 * For example, FlowWaitHideResult passes hide=true, hideWait=true, async=false.
 */
#region Namespace
using BRINOLIO.UI.Functions.RateUs.Result;
using System;
using UnityEngine.UI.Windows;
#endregion

namespace BRINOLIO.UI.Functions.RateUs.Store {
	public class StoreScreenBase : RateUsContainer {
		#region Base methods
		public virtual ResultScreen FlowResult() { return this.INTERNAL_FlowResult(false, false, false); }
		public virtual ResultScreen FlowHideResult() { return this.INTERNAL_FlowResult(true, false, false); }
		public virtual ResultScreen FlowWaitHideResult() { return this.INTERNAL_FlowResult(true, true, false); }
		public virtual ResultScreen FlowAsyncResult() { return this.INTERNAL_FlowResult(false, false, true); }
		public virtual ResultScreen FlowAsyncHideResult() { return this.INTERNAL_FlowResult(true, false, true); }
		public virtual ResultScreen FlowAsyncWaitHideResult() { return this.INTERNAL_FlowResult(true, true, true); }
		
		/// <summary>
		/// None of the public variants supply the optional parameter-pass or instance callbacks, so
		/// both reach DoFlow as null.
		/// </summary>
		private ResultScreen INTERNAL_FlowResult(Boolean hide, Boolean hideWait, Boolean async, Action<ResultScreen> onParametersPassCall = null, Action<ResultScreen> onInstance = null) { return this.DoFlow<ResultScreen>(181, 183, hide, hideWait, onParametersPassCall, onInstance, async); }
		#endregion
	}
}
