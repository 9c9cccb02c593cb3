/*
 * The rate-us store prompt. On init it takes its No and Yes buttons from the layout by tag. Yes
 * sends an analytics event and opens the localized store link. Both buttons then hide this screen
 * and move on to the result screen.
 */
#region Namespace
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem;
using AnalyticsPlugin = UnityEngine.UI.Windows.Plugins.Analytics.Analytics;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine;
#endregion
namespace BRINOLIO.UI.Functions.RateUs.Store {
	public class StoreScreen : StoreScreenBase {
		#region Variables
		private ButtonComponent buttonNo;
		private ButtonComponent buttonYes;
		#endregion
		
		#region Override methods
		public override void OnInit() {
			base.OnInit();
			
			this.GetLayoutComponent(out this.buttonNo, LayoutTag.Tag7);
			this.GetLayoutComponent(out this.buttonYes, LayoutTag.Tag12);
			
			this.buttonNo.SetCallback(this.OnNo);
			this.buttonYes.SetCallback(this.OnYes);
		}
		#endregion
		
		#region Methods
		void OnYes() {
			AnalyticsPlugin.SendEvent("RateUs", "GoTo", "Store");
			
			// The store URL comes from a localization key rather than from code, so it can change
			// per locale without a rebuild.
			Application.OpenURL(Localization.Get("RateUs|StoreLink|Android"));

			this.FlowHideResult();
		}

		void OnNo() {
			this.FlowHideResult();
		}
		#endregion
	}
}
