/*
 * Three ways to return control through WindowSystem.CallFunction: immediately, right after
 * starting the hide, or only from the callback passed to Hide.
 */
#region Namespace
using UnityEngine.UI.Windows;
using System;
#endregion
namespace BRINOLIO.UI.Functions.RateUs.Result {
	public class ResultScreenBase : RateUsContainer {
		#region Base methods
		public void FlowFunctionReturn(Boolean reusable = false) {
			WindowSystem.CallFunction(this, reusable);
		}
		public void FlowHideFunctionReturn(Boolean reusable = false) {
			this.Hide();
			WindowSystem.CallFunction(this, reusable);
		}
		public void FlowWaitHideFunctionReturn(Boolean reusable = false) {
			this.Hide(() => { WindowSystem.CallFunction(this, reusable); });
		}
		#endregion
	}
}
