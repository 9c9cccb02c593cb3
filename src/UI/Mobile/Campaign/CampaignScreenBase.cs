/*
 * Gives campaign screens typed navigation to CampaignMapInfoScreen. Every Flow method funnels into
 * INTERNAL_FlowCampaignMapInfo with three flags taken from its name: Hide sets hide, WaitHide sets
 * hide and hideWait, and Async sets async. Overloads that take a map and a start callback hand
 * them to the new screen's OnParametersPass. Overloads with an onInstance callback also pass it on
 * to WindowSystemFlow.DoFlow, whose result is returned.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Campaign
{
	/// <summary>
	/// Empty layer between campaign screens and MobileContainer; CampaignScreenBase derives from
	/// it.
	/// </summary>
	public class CampaignContainer : CampaignContainerBase
	{
	}

	public class CampaignContainerBase : MobileContainer
	{
	}
}

namespace BRINOLIO.UI.Mobile.Campaign.Campaign
{
	/// <summary>
	/// Because the Flow methods are virtual, a derived screen can change how one transition runs
	/// while its callers stay the same.
	/// </summary>
	public class CampaignScreenBase : CampaignContainer
	{
		/// <summary>
		/// Plain transition: no hide, no wait, synchronous, with no parameters passed to the new
		/// screen.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowCampaignMapInfo() {
			return INTERNAL_FlowCampaignMapInfo(false, false, false);
		}

		public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo() {
			return INTERNAL_FlowCampaignMapInfo(true, false, false);
		}

		public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo() {
			// Both hide flags set, synchronous.
			return INTERNAL_FlowCampaignMapInfo(true, true, false);
		}

		public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo() {
			// Same as FlowCampaignMapInfo except that async is set.
			return INTERNAL_FlowCampaignMapInfo(false, false, true);
		}

		public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo() {
			return INTERNAL_FlowCampaignMapInfo(true, false, true);
		}

		public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo() {
			// All three flags set.
			return INTERNAL_FlowCampaignMapInfo(true, true, true);
		}

		/// <summary>
		/// Both callbacks default to null, which the parameterless Flow methods rely on.
		/// </summary>
		private CampaignMapInfoScreen INTERNAL_FlowCampaignMapInfo(bool hide, bool hideWait, bool async, Action<CampaignMapInfoScreen> onParametersPassCall = null, Action<CampaignMapInfoScreen> onInstance = null) {
			// The two fixed integers are the same for every overload; the three flags are
			// forwarded as given.
			return WindowSystemFlow.DoFlow<CampaignMapInfoScreen>(this, 218, 231, hide, hideWait, onParametersPassCall, onInstance, async);
		}

		// Methods with parameters.
		#region CampaignMapInfoScreen
		public virtual CampaignMapInfoScreen FlowCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			// The delegate captures mapInfo and onStart and runs OnParametersPass on the screen
			// DoFlow hands to it.
			return INTERNAL_FlowCampaignMapInfo(false, false, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		/// <summary>
		/// Same as the overload above, with onInstance passed to DoFlow as well.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(false, false, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}

		/// <summary>
		/// Hide set, no wait, synchronous, with parameters.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, false, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		public virtual CampaignMapInfoScreen FlowHideCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, false, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}

		/// <summary>
		/// Hide and hideWait set, synchronous.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, true, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		public virtual CampaignMapInfoScreen FlowWaitHideCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, true, false, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}

		/// <summary>
		/// Only async set, with parameters.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(false, false, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		public virtual CampaignMapInfoScreen FlowAsyncCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(false, false, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}

		/// <summary>
		/// Hide and async set, with parameters.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, false, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		/// <summary>
		/// Hide and async set, with onInstance also forwarded.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, false, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}

		/// <summary>
		/// All three flags set, with parameters.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, true, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, null);
		}

		/// <summary>
		/// All three flags set, with parameters and onInstance forwarded.
		/// </summary>
		public virtual CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo(Action<CampaignMapInfoScreen> onInstance, MapBaseInfo mapInfo, Action<AIComplexity, int, int> onStart) {
			return INTERNAL_FlowCampaignMapInfo(true, true, true, delegate (CampaignMapInfoScreen w) {
				w.OnParametersPass(mapInfo, onStart);
			}, onInstance);
		}
		#endregion
	}
}
