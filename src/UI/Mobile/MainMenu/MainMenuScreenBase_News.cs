/*
 * Opens NewsScreen from this menu via WindowSystemFlow.DoFlow with the integers 206 and 212. The
 * six wrappers differ only in the flags; for example, FlowWaitHideNews sends hide=true,
 * hideWait=true, async=false.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Common.News;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual NewsScreen FlowNews() {

			return this.INTERNAL_FlowNews(false, false, false);

		}

		public virtual NewsScreen FlowHideNews() {

			return this.INTERNAL_FlowNews(true, false, false);

		}

		public virtual NewsScreen FlowWaitHideNews() {

			return this.INTERNAL_FlowNews(true, true, false);

		}

		public virtual NewsScreen FlowAsyncNews() {

			return this.INTERNAL_FlowNews(false, false, true);

		}

		public virtual NewsScreen FlowAsyncHideNews() {

			return this.INTERNAL_FlowNews(true, false, true);

		}

		public virtual NewsScreen FlowAsyncWaitHideNews() {

			return this.INTERNAL_FlowNews(true, true, true);

		}

		private NewsScreen INTERNAL_FlowNews(bool hide, bool hideWait, bool async, System.Action<NewsScreen> onParametersPassCall = null, System.Action<NewsScreen> onInstance = null) {

			// No News wrapper supplies a callback, so both callbacks always arrive at DoFlow as
			// null, next to the fixed pair 206/212.
			return WindowSystemFlow.DoFlow<NewsScreen>(this, 206, 212, hide, hideWait, onParametersPassCall, onInstance, async);

		}

	}

}
