/*
 * Opens HeroChooserScreen from this menu through WindowSystemFlow.DoFlow and returns what DoFlow
 * returns. The six public methods differ only in the hide, hideWait and async flags they forward.
 * None of them supplies a parameter callback or an onInstance callback, so both stay null.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Multiplayer.HeroChooser;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual HeroChooserScreen FlowHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(false, false, false);

		}

		public virtual HeroChooserScreen FlowHideHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(true, false, false);

		}

		public virtual HeroChooserScreen FlowWaitHideHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(true, true, false);

		}

		public virtual HeroChooserScreen FlowAsyncHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(false, false, true);

		}

		public virtual HeroChooserScreen FlowAsyncHideHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(true, false, true);

		}

		public virtual HeroChooserScreen FlowAsyncWaitHideHeroChooser() {

			return this.INTERNAL_FlowHeroChooser(true, true, true);

		}

		private HeroChooserScreen INTERNAL_FlowHeroChooser(bool hide, bool hideWait, bool async, System.Action<HeroChooserScreen> onParametersPassCall = null, System.Action<HeroChooserScreen> onInstance = null) {

			// 206 and 207 are forwarded unchanged; across the target screens of this class the
			// first number stays 206 and only the second one changes.
			return WindowSystemFlow.DoFlow<HeroChooserScreen>(this, 206, 207, hide, hideWait, onParametersPassCall, onInstance, async);

		}

	}

}
