/*
 * Opens CraftScreen through WindowSystemFlow.DoFlow with the fixed integers 206 and 220,
 * optionally handing the screen a ProfileHero. Parameterless wrappers pass only the flag triple.
 * ProfileHero overloads add a callback that calls OnParametersPass(profileHero) on the screen
 * instance, and the overloads with a leading onInstance forward that hook too. The flag triple
 * follows the name: Hide sets hide, WaitHide adds hideWait and Async sets async.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Craft.Craft;
	using BRINOLIO.Managers.SocialPlatforms;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual CraftScreen FlowCraft() {

			return this.INTERNAL_FlowCraft(false, false, false);

		}

		public virtual CraftScreen FlowHideCraft() {

			return this.INTERNAL_FlowCraft(true, false, false);

		}

		public virtual CraftScreen FlowWaitHideCraft() {

			return this.INTERNAL_FlowCraft(true, true, false);

		}

		public virtual CraftScreen FlowAsyncCraft() {

			return this.INTERNAL_FlowCraft(false, false, true);

		}

		public virtual CraftScreen FlowAsyncHideCraft() {

			return this.INTERNAL_FlowCraft(true, false, true);

		}

		public virtual CraftScreen FlowAsyncWaitHideCraft() {

			return this.INTERNAL_FlowCraft(true, true, true);

		}

		/// <summary>
		/// Every public Craft method routes through this private helper, so changing the 206/220
		/// pair here changes all of them.
		/// </summary>
		private CraftScreen INTERNAL_FlowCraft(bool hide, bool hideWait, bool async, System.Action<CraftScreen> onParametersPassCall = null, System.Action<CraftScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<CraftScreen>(this, 206, 220, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// profileHero goes to OnParametersPass exactly as given, including null; nothing in this
		/// file inspects it.
		/// </summary>
		public virtual CraftScreen FlowCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(false, false, false, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		/// <summary>
		/// onInstance becomes the fifth DoFlow argument, after the parameter callback; in the
		/// previous overload that slot is null.
		/// </summary>
		public virtual CraftScreen FlowCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(false, false, false, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

		public virtual CraftScreen FlowHideCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, false, false, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		public virtual CraftScreen FlowHideCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, false, false, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=true, async=false, which makes this the non-async form of
		/// FlowAsyncWaitHideCraft.
		/// </summary>
		public virtual CraftScreen FlowWaitHideCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, true, false, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		public virtual CraftScreen FlowWaitHideCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, true, false, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

		public virtual CraftScreen FlowAsyncCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(false, false, true, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		public virtual CraftScreen FlowAsyncCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(false, false, true, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

		/// <summary>
		/// Here async=true with hide=true and hideWait=false, so it differs from
		/// FlowHideCraft(profileHero) only in the async flag.
		/// </summary>
		public virtual CraftScreen FlowAsyncHideCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, false, true, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		public virtual CraftScreen FlowAsyncHideCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, false, true, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

		public virtual CraftScreen FlowAsyncWaitHideCraft(ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, true, true, (w) => {

				w.OnParametersPass(profileHero);

			});

		}

		/// <summary>
		/// Every flag is true and both callbacks are forwarded.
		/// </summary>
		public virtual CraftScreen FlowAsyncWaitHideCraft(System.Action<CraftScreen> onInstance, ProfileHero profileHero) {

			return this.INTERNAL_FlowCraft(true, true, true, (w) => {

				w.OnParametersPass(profileHero);

			}, onInstance);

		}

	}

}
