/*
 * Moves the user from this multiplayer type chooser screen to other screens through the
 * UnityEngine.UI.Windows flow system. Each target screen has a group of small public wrappers that
 * differ only in the flags they fix, and each group feeds one private INTERNAL_ method. Most
 * INTERNAL_ methods pass the call to WindowSystemFlow.DoFlow, with this screen as the source and a
 * pair of integer ids. The hero chooser target is built by hand instead: it looks up an attach
 * item, shows the window, can register a callback that wraps the finished window and its end index
 * in a nested routes object, and reports a transition. That routes object offers the next flows,
 * to the waiting screen or back to this chooser type, so callers chain: open the hero chooser,
 * receive the routes object when it ends, then call a flow on it.
 */
namespace BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser {
	/// <summary>
	/// Every flow method is virtual, so a derived screen can override any single variant. Hide,
	/// which the hero chooser flow calls to dismiss this screen, comes from the base class chain
	/// rather than from this class.
	/// </summary>
	public class MultiplayerTypeChooserScreenBase : MultiplayerContainer {
		/// <summary>
		/// Naming rule for every wrapper in this file: a Hide part sets hide, a Wait part sets
		/// hideWait, and an Async part sets async; the plain form sets all three to false. No
		/// wrapper shown sets hideWait without also setting hide. The two trailing nulls leave out
		/// both the parameter-pass callback and the instance callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowMain() { return this.INTERNAL_FlowMain(false, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowHideMain() { return this.INTERNAL_FlowMain(true, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowWaitHideMain() { return this.INTERNAL_FlowMain(true, true, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowAsyncMain() { return this.INTERNAL_FlowMain(false, false, true, null, null); }
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowAsyncHideMain() { return this.INTERNAL_FlowMain(true, false, true, null, null); }
		/// <summary>
		/// All three flags are true here. Which flag has which effect is decided inside DoFlow, not
		/// in this class.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Main.MainScreen FlowAsyncWaitHideMain() { return this.INTERNAL_FlowMain(true, true, true, null, null); }
		/// <summary>
		/// Passes this screen as the flow source and the pair 153, 148 to DoFlow, and forwards the
		/// flags and both callbacks unchanged. The first id, 153, is the same in every flow this
		/// outer class starts; only the second id changes per target. Retargeting a wrapper group
		/// therefore means changing the generic type and the second number together.
		/// </summary>
		BRINOLIO.UI.TvOS.Main.MainScreen INTERNAL_FlowMain(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Main.MainScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Main.MainScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Main.MainScreen>(this, 153, 148, hide, hideWait, onParametersPassCall, onInstance, async); }
		/// <summary>
		/// Same six-variant pattern as the main-screen wrappers, aimed at the custom players
		/// chooser. None of these variants passes parameters or an instance callback, so the screen
		/// opens with whatever state it sets up for itself.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(false, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowHideCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(true, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowWaitHideCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(true, true, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(false, false, true, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncHideCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(true, false, true, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncWaitHideCustomPlayersChooser() { return this.INTERNAL_FlowCustomPlayersChooser(true, true, true, null, null); }
		/// <summary>
		/// Same shape as INTERNAL_FlowMain. Only the target type and the second id, 157, differ;
		/// the flags and callbacks go to DoFlow as received.
		/// </summary>
		BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen INTERNAL_FlowCustomPlayersChooser(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen>(this, 153, 157, hide, hideWait, onParametersPassCall, onInstance, async); }
		/// <summary>
		/// Six-variant group for the arena info screen. Like the two groups above, it has no
		/// overloads that carry data to the new window.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowArenaInfo() { return this.INTERNAL_FlowArenaInfo(false, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowHideArenaInfo() { return this.INTERNAL_FlowArenaInfo(true, false, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowWaitHideArenaInfo() { return this.INTERNAL_FlowArenaInfo(true, true, false, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowAsyncArenaInfo() { return this.INTERNAL_FlowArenaInfo(false, false, true, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowAsyncHideArenaInfo() { return this.INTERNAL_FlowArenaInfo(true, false, true, null, null); }
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen FlowAsyncWaitHideArenaInfo() { return this.INTERNAL_FlowArenaInfo(true, true, true, null, null); }
		/// <summary>
		/// Same shape as the other DoFlow forwarders, with the second id 164 and the arena info
		/// screen type as the generic argument.
		/// </summary>
		BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen INTERNAL_FlowArenaInfo(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo.ArenaInfoScreen>(this, 153, 164, hide, hideWait, onParametersPassCall, onInstance, async); }
		/// <summary>
		/// Function-style flows to the hero chooser. There is no async variant. The caller can pass
		/// onFunctionEnds, which receives a routes object once the chooser reports an end index.
		/// These three differ only in hide and hideWait, as the naming rule gives.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) { return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, onFunctionEnds); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, onFunctionEnds); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, onFunctionEnds); }
		/// <summary>
		/// These overloads pass null for onFunctionEnds. The hero chooser still opens, but no
		/// callback is registered, so nothing here learns how it ended and no routes object is ever
		/// built.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, null); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, null); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, null); }
		/// <summary>
		/// Builds the hero chooser transition directly instead of through DoFlow. It has no async
		/// parameter, and onParametersPassCall is handed to WindowSystem.Show unchanged. The typed
		/// overloads further down use that parameter to push a Type value into the new window
		/// before it is used.
		/// </summary>
		BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen INTERNAL_FlowFunctionHeroChooserFunction(bool hide, bool hideWait, System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen> onParametersPassCall = null) {
			// Declared outside the lambdas so the Hide completion callback can assign it. The
			// method returns whatever this variable holds at the moment it returns.
			BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen newWindow = null;
			// Looked up once with the pair 153, 160. The same item is then passed to Hide, to both
			// Show calls and, through item.index, to OnDoTransition, so the hide, the show and the
			// transition report all refer to one attach item.
			var item = global::UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(153, 160);
			// Only when both flags are true is this screen hidden first; the hero chooser is shown
			// from inside the Hide completion callback. With hide alone, or with neither flag,
			// control goes to the else branch, which shows first and hides afterwards.
			if (hide == true && hideWait == true) {
				// The lambda runs whenever Hide invokes it. If that happens after this method has
				// returned, newWindow is still null at the return below. Callers of the WaitHide
				// forms therefore cannot count on receiving the window from the return value; the
				// end callback's routes object is the way to reach it.
				this.Hide(() => {
					// The end callback is registered only when a consumer exists. This branch
					// repeats, line for line, the one in the else block, so a change to one must
					// be made to both.
					if (onFunctionEnds != null) {
						// The first lambda given to Show is called with the created window w. The
						// function callback is attached here, so that the exact window instance is
						// available when the routes object is built.
						newWindow = global::UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>((BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => {
							// The windows system calls the registered delegate with an int index.
							// The delegate keeps both w and onFunctionEnds alive through its
							// closure for as long as the registration lasts.
							global::UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (int index) => {
								// Each time the window reports an index, a new routes object is
								// built around the same w and that index and passed to the caller,
								// who then picks a follow-up flow on it.
								onFunctionEnds.Invoke(new FlowFunctionHeroChooserFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					} else {
						// Passing null as the first argument means no per-window setup lambda. The
						// parameter-pass callback and the attach item are still forwarded.
						newWindow = global::UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(null, item, onParametersPassCall);
					}
					// Reported after Show, inside the Hide callback. It passes item.index, the
					// same id pair used for GetAttachItem, and the hide flag, which is always true
					// on this path.
					global::UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 153, 160, hide);
				}, item);
			} else {
				// Reached when hide is false, or when hide is true but hideWait is false. In the
				// second case this screen is hidden at the end, without waiting for the hide to
				// finish before showing.
				if (onFunctionEnds != null) {
					// Same registration as in the waiting branch: the setup lambda attaches a
					// function callback that wraps w and the reported index in a new routes
					// object.
					newWindow = global::UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>((BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => {
						global::UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (int index) => {
							onFunctionEnds.Invoke(new FlowFunctionHeroChooserFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				} else {
					// No end consumer, so Show receives no setup lambda. The returned window is
					// still stored for the return value.
					newWindow = global::UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(null, item, onParametersPassCall);
				}
				// Unlike the waiting path, the transition is reported right after Show and before
				// any hide. The hide flag can be true or false here and is passed through as it
				// is.
				global::UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 153, 160, hide);
				// Hide is called without a completion callback, and only when the flag asks for
				// it. The new window has already been shown by this point, so nothing here depends
				// on when the hide finishes.
				if (hide == true) this.Hide(item);
			}
			// On the non-waiting path this is the window Show returned. On the waiting path it
			// depends on when Hide ran its callback, as noted at that call.
			return newWindow;
		}
		/// <summary>
		/// The typed overloads wrap the Type argument in a lambda that calls
		/// w.OnParametersPass(type) on the new window. The lambda travels as onParametersPassCall
		/// into WindowSystem.Show, which decides when it runs.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, onFunctionEnds, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, onFunctionEnds, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(System.Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, onFunctionEnds, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		/// <summary>
		/// Typed forms without an end callback. They push the Type value into the window, but no
		/// routes object is ever produced, because onFunctionEnds is null.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, null, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, null, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) { return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, null, (BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen w) => { w.OnParametersPass(type); }); }
		/// <summary>
		/// The routes object handed to onFunctionEnds. Through the WindowRoutes base it carries the
		/// finished hero chooser window and its end index, and it offers follow-up flows whose
		/// source is this routes object rather than a screen.
		/// </summary>
		public class FlowFunctionHeroChooserFunctionRoutes : global::UnityEngine.UI.Windows.WindowRoutes {
			/// <summary>
			/// The window is taken as IFunctionIteration. The hero chooser window built above is
			/// passed here directly, so that screen type must convert to this interface for the
			/// construction above to compile. Both values go straight to the base constructor.
			/// </summary>
			public FlowFunctionHeroChooserFunctionRoutes(global::UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) { }
			/// <summary>
			/// Flows to the waiting screen follow the same Hide, Wait and Async naming as the outer
			/// class. These six send no parameters and no instance callback.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting() { return this.INTERNAL_FlowWaiting(false, false, false, null, null); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting() { return this.INTERNAL_FlowWaiting(true, false, false, null, null); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting() { return this.INTERNAL_FlowWaiting(true, true, false, null, null); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting() { return this.INTERNAL_FlowWaiting(false, false, true, null, null); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting() { return this.INTERNAL_FlowWaiting(true, false, true, null, null); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting() { return this.INTERNAL_FlowWaiting(true, true, true, null, null); }
			/// <summary>
			/// Passes this routes object as the source, with the pair 160, 28. The first id, 160,
			/// is the second id the outer class uses for the hero chooser, and every flow started
			/// from this class uses it as its first id.
			/// </summary>
			BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>(this, 160, 28, hide, hideWait, onParametersPassCall, onInstance, async); }
			/// <summary>
			/// Parameterised overloads come in pairs. The second overload of each pair takes an
			/// onInstance callback as its first argument and forwards it as the instance callback.
			/// In both, the data reaches the waiting screen only through OnParametersPass. This
			/// group passes a history item.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			/// <summary>
			/// Same as the overload above, with onInstance added as the last argument to
			/// INTERNAL_FlowWaiting. The history item is still delivered through the parameter-pass
			/// lambda.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(historyItem); }, onInstance); }
			/// <summary>
			/// This group passes the match parameters alone to the waiting screen's
			/// OnParametersPass. All six flag combinations are available, each with and without
			/// onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters); }, onInstance); }
			/// <summary>
			/// This group passes the match parameters and a match result together in one
			/// OnParametersPass call. It does not pass them as two separate calls.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance); }
			/// <summary>
			/// This group adds the restart flag as a third value. The flag is forwarded exactly as
			/// given and nothing in this class reads it, so its effect lies entirely in the waiting
			/// screen's OnParametersPass.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(false, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, false, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, true, false, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(false, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, false, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) { return this.INTERNAL_FlowWaiting(true, true, true, (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance); }
			/// <summary>
			/// Flows from the hero chooser's end back to a multiplayer type chooser screen, with
			/// the same six-variant pattern and no parameters.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, false, null, null); }
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, false, null, null); }
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowWaitHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, false, null, null); }
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, true, null, null); }
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, true, null, null); }
			public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncWaitHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, true, null, null); }
			/// <summary>
			/// Uses the pair 160, 153, which reverses the 153, 160 pair the outer class uses for
			/// the hero chooser. As in INTERNAL_FlowWaiting, this routes object, not a screen, is
			/// passed as the source.
			/// </summary>
			BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen INTERNAL_FlowMultiplayerTypeChooser(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onInstance = null) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen>(this, 160, 153, hide, hideWait, onParametersPassCall, onInstance, async); }
		}
	}
}
