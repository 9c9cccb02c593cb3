/*
 * Opens FriendsScreen through WindowSystemFlow.DoFlow with the fixed integers 206 and 213, in
 * three shapes: no arguments, an onUserClick handler, or that handler plus a list of ids to
 * ignore. Each public method maps its name to the flag triple and calls INTERNAL_FlowFriends: Hide
 * sets hide, WaitHide adds hideWait and Async sets async. Argument overloads pass a lambda that
 * calls the matching OnParametersPass overload on the screen instance. Versions taking onInstance
 * forward that hook as a separate callback.
 */
namespace BRINOLIO.UI.Mobile.MainMenu {
	using UnityEngine.UI.Windows;
	using BRINOLIO.UI.Mobile.Common.Friends;
	using BRINOLIO.Managers.SocialPlatforms;
	using System.Collections.Generic;

	public partial class MainMenuScreenBase : MobileContainer {

		public virtual FriendsScreen FlowFriends() {

			return this.INTERNAL_FlowFriends(false, false, false);

		}

		public virtual FriendsScreen FlowHideFriends() {

			return this.INTERNAL_FlowFriends(true, false, false);

		}

		public virtual FriendsScreen FlowWaitHideFriends() {

			return this.INTERNAL_FlowFriends(true, true, false);

		}

		public virtual FriendsScreen FlowAsyncFriends() {

			return this.INTERNAL_FlowFriends(false, false, true);

		}

		public virtual FriendsScreen FlowAsyncHideFriends() {

			return this.INTERNAL_FlowFriends(true, false, true);

		}

		public virtual FriendsScreen FlowAsyncWaitHideFriends() {

			return this.INTERNAL_FlowFriends(true, true, true);

		}

		/// <summary>
		/// The 206/213 pair and the argument order to DoFlow are written only here, so every
		/// Friends entry point picks up any change made to this call.
		/// </summary>
		private FriendsScreen INTERNAL_FlowFriends(bool hide, bool hideWait, bool async, System.Action<FriendsScreen> onParametersPassCall = null, System.Action<FriendsScreen> onInstance = null) {

			return WindowSystemFlow.DoFlow<FriendsScreen>(this, 206, 213, hide, hideWait, onParametersPassCall, onInstance, async);

		}

		/// <summary>
		/// onUserClick is an Action&lt;IProfile, string&gt;. The screen receives the delegate
		/// itself through OnParametersPass, and this menu screen never calls it.
		/// </summary>
		public virtual FriendsScreen FlowFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(false, false, false, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		/// <summary>
		/// The onInstance delegate leads the parameter list but is forwarded last to
		/// INTERNAL_FlowFriends.
		/// </summary>
		public virtual FriendsScreen FlowFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(false, false, false, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		public virtual FriendsScreen FlowHideFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, false, false, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		public virtual FriendsScreen FlowHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, false, false, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		/// <summary>
		/// Trace: hide=true, hideWait=true, async=false, using the one-argument OnParametersPass.
		/// </summary>
		public virtual FriendsScreen FlowWaitHideFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, true, false, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		public virtual FriendsScreen FlowWaitHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, true, false, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		/// <summary>
		/// This is the same call as FlowFriends(onUserClick) except that async=true.
		/// </summary>
		public virtual FriendsScreen FlowAsyncFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(false, false, true, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		/// <summary>
		/// This adds onInstance to the async-only form; hide stays false.
		/// </summary>
		public virtual FriendsScreen FlowAsyncFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(false, false, true, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		public virtual FriendsScreen FlowAsyncHideFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, false, true, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		public virtual FriendsScreen FlowAsyncHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, false, true, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		public virtual FriendsScreen FlowAsyncWaitHideFriends(System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, true, true, (w) => {

				w.OnParametersPass(onUserClick);

			});

		}

		public virtual FriendsScreen FlowAsyncWaitHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick) {

			return this.INTERNAL_FlowFriends(true, true, true, (w) => {

				w.OnParametersPass(onUserClick);

			}, onInstance);

		}

		/// <summary>
		/// In this two-argument form the lambda calls OnParametersPass(onUserClick, ignoreIds), a
		/// different overload from the one used above. ignoreIds is a List&lt;long&gt; reference
		/// that is captured, not copied. The screen therefore sees any additions or removals made
		/// after this call and before DoFlow runs the lambda.
		/// </summary>
		public virtual FriendsScreen FlowFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(false, false, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// onInstance is forwarded next to the two-argument parameter callback. Passing null for it
		/// produces the same DoFlow call as the overload above.
		/// </summary>
		public virtual FriendsScreen FlowFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(false, false, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

		public virtual FriendsScreen FlowHideFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, false, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// Only hide is set. ignoreIds may be any list, empty or null, since nothing here inspects
		/// it.
		/// </summary>
		public virtual FriendsScreen FlowHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, false, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

		public virtual FriendsScreen FlowWaitHideFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, true, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// Trace: (true, true, false), with the handler and list captured in the lambda plus
		/// onInstance.
		/// </summary>
		public virtual FriendsScreen FlowWaitHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, true, false, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

		public virtual FriendsScreen FlowAsyncFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(false, false, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// Here async=true with hide and hideWait false; otherwise it is identical to
		/// FlowFriends(onInstance, onUserClick, ignoreIds).
		/// </summary>
		public virtual FriendsScreen FlowAsyncFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(false, false, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

		public virtual FriendsScreen FlowAsyncHideFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, false, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// Trace: (true, false, true); the two captured arguments reach OnParametersPass in the
		/// order handler, then list.
		/// </summary>
		public virtual FriendsScreen FlowAsyncHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, false, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

		/// <summary>
		/// Without onInstance, DoFlow receives null in that slot, and all three flags are true.
		/// </summary>
		public virtual FriendsScreen FlowAsyncWaitHideFriends(System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, true, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			});

		}

		/// <summary>
		/// This last combination has all three flags true, both callbacks supplied and two captured
		/// arguments.
		/// </summary>
		public virtual FriendsScreen FlowAsyncWaitHideFriends(System.Action<FriendsScreen> onInstance, System.Action<IProfile, string> onUserClick, List<long> ignoreIds) {

			return this.INTERNAL_FlowFriends(true, true, true, (w) => {

				w.OnParametersPass(onUserClick, ignoreIds);

			}, onInstance);

		}

	}

}
