/*
 * Opens AvatarsScreen from this menu through one private helper that forwards to
 * WindowSystemFlow.DoFlow. The six public wrappers only fix the three flags; for example,
 * FlowAsyncWaitHideAvatars sends hide, hideWait and async all true.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Profile.Avatars;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual AvatarsScreen FlowAvatars() {

			return this.INTERNAL_FlowAvatars(false, false, false);

		}

		public virtual AvatarsScreen FlowHideAvatars() {

			return this.INTERNAL_FlowAvatars(true, false, false);

		}

		public virtual AvatarsScreen FlowWaitHideAvatars() {

			return this.INTERNAL_FlowAvatars(true, true, false);

		}

		public virtual AvatarsScreen FlowAsyncAvatars() {

			return this.INTERNAL_FlowAvatars(false, false, true);

		}

		public virtual AvatarsScreen FlowAsyncHideAvatars() {

			return this.INTERNAL_FlowAvatars(true, false, true);

		}

		public virtual AvatarsScreen FlowAsyncWaitHideAvatars() {

			return this.INTERNAL_FlowAvatars(true, true, true);

		}

		private AvatarsScreen INTERNAL_FlowAvatars(bool hide, bool hideWait, bool async, System.Action<AvatarsScreen> onParametersPassCall = null, System.Action<AvatarsScreen> onInstance = null) {

			// The first number is the same 206 as for the other targets here, and 209 is specific
			// to this screen. Both callbacks stay null because no wrapper sets them.
			return WindowSystemFlow.DoFlow<AvatarsScreen>(this, 206, 209, hide, hideWait, onParametersPassCall, onInstance, async);

		}

	}

}
