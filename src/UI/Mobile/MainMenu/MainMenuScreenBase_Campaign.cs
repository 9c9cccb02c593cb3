/*
 * Opens CampaignScreen through WindowSystemFlow.DoFlow, either bare or with a map group and a map
 * to center on. Every public method funnels into INTERNAL_FlowCampaign, which fixes the integers
 * 206 and 218. The method name picks the flags: Hide sets hide, Wait adds hideWait and Async sets
 * async. Parameter overloads wrap their arguments in a callback that calls OnParametersPass on the
 * screen instance DoFlow hands it. Some overloads also take an onInstance callback and forward it
 * beside that one.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Campaign.Campaign;
	using BRINOLIO.Database;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual CampaignScreen FlowCampaign() {

			return this.INTERNAL_FlowCampaign(false, false, false);

		}

		public virtual CampaignScreen FlowHideCampaign() {

			return this.INTERNAL_FlowCampaign(true, false, false);

		}

		public virtual CampaignScreen FlowWaitHideCampaign() {

			return this.INTERNAL_FlowCampaign(true, true, false);

		}

		public virtual CampaignScreen FlowAsyncCampaign() {

			return this.INTERNAL_FlowCampaign(false, false, true);

		}

		public virtual CampaignScreen FlowAsyncHideCampaign() {

			return this.INTERNAL_FlowCampaign(true, false, true);

		}

		public virtual CampaignScreen FlowAsyncWaitHideCampaign() {

			return this.INTERNAL_FlowCampaign(true, true, true);

		}

		/// <summary>
		/// The two optional callbacks are kept apart: onParametersPassCall carries the screen's
		/// arguments and onInstance is the caller's own hook. Both default to null.
		/// </summary>
		private CampaignScreen INTERNAL_FlowCampaign(bool hide, bool hideWait, bool async, System.Action<CampaignScreen> onParametersPassCall = null, System.Action<CampaignScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<CampaignScreen>(this, 206, 218, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// The lambda captures mapGroupInfo and centerMapTo and hands them to OnParametersPass only
		/// when DoFlow invokes it. The objects it passes are therefore the ones referenced at call
		/// time, in whatever state they are in by then.
		/// </summary>
		public virtual CampaignScreen FlowCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(false, false, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		/// <summary>
		/// This works like the previous overload but also forwards onInstance. onInstance comes
		/// first in this signature, although INTERNAL_FlowCampaign takes it last.
		/// </summary>
		public virtual CampaignScreen FlowCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(false, false, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

		public virtual CampaignScreen FlowHideCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, false, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		public virtual CampaignScreen FlowHideCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, false, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

		/// <summary>
		/// Both hide and hideWait are true here; across these wrappers, hideWait is set only
		/// together with hide.
		/// </summary>
		public virtual CampaignScreen FlowWaitHideCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, true, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		public virtual CampaignScreen FlowWaitHideCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, true, false, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

		public virtual CampaignScreen FlowAsyncCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(false, false, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		public virtual CampaignScreen FlowAsyncCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(false, false, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=false, async=true, onInstance=null.
		/// </summary>
		public virtual CampaignScreen FlowAsyncHideCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, false, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		public virtual CampaignScreen FlowAsyncHideCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, false, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

		public virtual CampaignScreen FlowAsyncWaitHideCampaign(CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, true, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			});

		}

		/// <summary>
		/// All three flags are true and both callbacks are forwarded, with onInstance exactly as
		/// the caller gave it.
		/// </summary>
		public virtual CampaignScreen FlowAsyncWaitHideCampaign(System.Action<CampaignScreen> onInstance, CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {

			return this.INTERNAL_FlowCampaign(true, true, true, (w) => {

				w.OnParametersPass(mapGroupInfo, centerMapTo);

			}, onInstance);

		}

	}

}
