/*
 * Navigation entry points for the arena info screen, which is a container screen. Every public
 * method picks a target window and sends three switches (hide, hideWait, async) and optional
 * parameter callbacks to one private helper for that target. Moves to the multiplayer type
 * chooser, and later from routes to the waiting and arena info screens, go through
 * WindowSystemFlow.DoFlow. The hero chooser is opened by hand through WindowSystem.Show as a
 * function window. When it reports an end index, the caller's callback gets a
 * FlowFunctionHeroChooserFunctionRoutes object built from that window and index, and its methods
 * carry the flow on. The class keeps no fields of its own.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo {
	using BRINOLIO.UI.TvOS;
	
	/// <summary>
	/// Base for the arena info screen; its methods only start transitions and hold no state, so
	/// each virtual Flow method can be overridden on its own without affecting the others.
	/// </summary>
	public class ArenaInfoScreenBase : ArenaContainer {
		/// <summary>
		/// Plain transition: hide, hideWait and async are all false. Every name family in this file
		/// maps to flags the same way: Hide sets hide, WaitHide sets hide and hideWait, and Async
		/// sets async.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( false, false, false ); }
		/// <summary>
		/// Passes hide true with hideWait false. DoFlow decides the order of hiding and showing; in
		/// the hero chooser helper below, this same pair means the new window is shown first and
		/// this screen is hidden afterwards.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( true, false, false ); }
		/// <summary>
		/// Both hide and hideWait are true. In the hero chooser helper, this pair makes the new
		/// window appear only from inside Hide's completion callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowWaitHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( true, true, false ); }
		/// <summary>
		/// Async with no hiding; the async value reaches DoFlow unchanged as its last argument.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( false, false, true ); }
		/// <summary>
		/// Async plus hide; the hideWait flag stays false.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( true, false, true ); }
		/// <summary>
		/// All three switches are on.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncWaitHideMultiplayerTypeChooser() { return this.INTERNAL_FlowMultiplayerTypeChooser( true, true, true ); }
		/// <summary>
		/// Every MultiplayerTypeChooser entry ends here, passing this screen as the source and the
		/// fixed pair 164, 153. No shown caller fills onParametersPassCall or onInstance, so both
		/// reach DoFlow as null. Trace: FlowAsyncHideMultiplayerTypeChooser() gives DoFlow(this,
		/// 164, 153, true, false, null, null, true), and its result is returned typed as the
		/// chooser screen.
		/// </summary>
		private BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen INTERNAL_FlowMultiplayerTypeChooser( bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onInstance = null ) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen>( this, 164, 153, hide, hideWait, onParametersPassCall, onInstance, async ); }
		/// <summary>
		/// Opens the hero chooser as a function window. onFunctionEnds is invoked whenever the
		/// function callback registered on the new window fires with an index.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( false, false, onFunctionEnds ); }
		/// <summary>
		/// Hide variant with an end callback; this screen is hidden only after the chooser is
		/// shown.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, false, onFunctionEnds ); }
		/// <summary>
		/// Wait-hide variant with an end callback; the chooser is created inside Hide's completion
		/// callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, true, onFunctionEnds ); }
		/// <summary>
		/// Overloads without onFunctionEnds pass null. The helper then takes its else branches and
		/// registers no function callback, so the chooser opens but its end is never reported back
		/// here.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction( false, false, null ); }
		/// <summary>
		/// Hide variant with no end callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, false, null ); }
		/// <summary>
		/// Wait-hide variant with no end callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction() { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, true, null ); }
		/// <summary>
		/// Opens the hero chooser directly with WindowSystem.Show rather than DoFlow, which lets it
		/// attach an end callback to the new instance. There is no async switch here. The two
		/// branches below differ only in whether the new window is shown before or after this
		/// screen hides.
		/// </summary>
		private BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen INTERNAL_FlowFunctionHeroChooserFunction( bool hide, bool hideWait, System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen> onParametersPassCall = null ) {
			// Starts as null and is set by whichever Show call runs; the method returns whatever
			// it holds at the moment of return.
			var newWindow = default(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen);
			// The attach item for the 164 to 165 link is fetched once and shared by Show,
			// OnDoTransition and Hide, so all three refer to the same link. Keep these numbers in
			// step with the pair passed to OnDoTransition below.
			var item = global::UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(164, 165);
			// Only the wait-hide case defers the show: this screen hides first, and the new window
			// is created inside Hide's completion callback. If that callback runs after this
			// method has returned, newWindow is still null at the return, so callers of the
			// WaitHide overloads cannot rely on the returned window.
			if (hide == true && hideWait == true) {
				// Hide gets the attach item along with the callback, so the hide belongs to the
				// same link as the later transition.
				this.Hide(() => {
					// When an end callback was given, the window is shown with an instance action
					// that hooks its function end. When none was given, a typed null is passed
					// instead.
					if (onFunctionEnds != null) {
						newWindow = WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(window => {
							// RegisterFunctionCallback binds an index handler to this particular
							// window. Each time it fires, the window and index are wrapped in a
							// new routes object, so the caller can choose the next screen from
							// that point.
							WindowSystem.RegisterFunctionCallback(window, index => {
								onFunctionEnds.Invoke(new ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes(window, index));
							});
						}, item, onParametersPassCall);
					} else {
						// Default of the Action type passes null but keeps the argument typed, so
						// this call binds with the same argument types as the branch above and
						// registers nothing on the window.
						newWindow = WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(default(System.Action<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>), item, onParametersPassCall);
					}
					// The transition is reported after the new window is shown. It uses the same
					// pair as GetAttachItem and the hide flag, which is always true in this
					// branch.
					WindowSystem.OnDoTransition(item.index, 164, 165, hide);
				}, item);
			} else {
				// Immediate case. It covers plain and Hide calls, and also hide false with
				// hideWait true, a combination that no public overload passes.
				if (onFunctionEnds != null) {
					// Same show logic as the deferred branch, but run at once, so newWindow is
					// assigned from Show's return before the method returns.
					newWindow = WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(window => {
						WindowSystem.RegisterFunctionCallback(window, index => {
							onFunctionEnds.Invoke(new ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes(window, index));
						});
					}, item, onParametersPassCall);
				} else {
					newWindow = WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(default(System.Action<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>), item, onParametersPassCall);
				}
				// Reported after the show and before any hide, so for Hide calls the new window is
				// already shown when this screen starts to hide.
				WindowSystem.OnDoTransition(item.index, 164, 165, hide);
				if (hide == true) {
					// Hides this screen under the same attach item. Plain calls skip this step and
					// leave the screen shown.
					this.Hide(item);
				}
			}
			// Null in the deferred branch unless Hide ran its callback before returning.
			return newWindow;
		}
		/// <summary>
		/// Overloads that take type wrap it in an onParametersPassCall that calls
		/// OnParametersPass(type) on the new window. The lambda captures type, so the value given
		/// here is the one delivered, and Show receives this action as its third argument.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( false, false, onFunctionEnds, window => { window.OnParametersPass( type ); } ); }
		/// <summary>
		/// Hide variant with the type passed as a parameter.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, false, onFunctionEnds, window => { window.OnParametersPass( type ); } ); }
		/// <summary>
		/// Wait-hide variant with the type passed as a parameter; the parameter action travels with
		/// the deferred Show.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction( System.Action<ArenaInfoScreenBase.FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, true, onFunctionEnds, window => { window.OnParametersPass( type ); } ); }
		/// <summary>
		/// Passes the type parameter without an end callback, so no routes object is ever produced.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction( BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( false, false, null, window => { window.OnParametersPass( type ); } ); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction( BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, false, null, window => { window.OnParametersPass( type ); } ); }
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction( BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type ) { return this.INTERNAL_FlowFunctionHeroChooserFunction( true, true, null, window => { window.OnParametersPass( type ); } ); }
		
		/// <summary>
		/// Handed to onFunctionEnds together with the hero chooser window and the index it ended
		/// with. Its Flow methods continue navigation using this object, not the arena screen, as
		/// the flow source.
		/// </summary>
		public class FlowFunctionHeroChooserFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
			
			/// <summary>
			/// Stores nothing itself; the window and index are passed through to WindowRoutes.
			/// </summary>
			public FlowFunctionHeroChooserFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) {}
			/// <summary>
			/// Flag mapping matches the outer class: Hide sets hide, WaitHide adds hideWait, and
			/// Async sets async.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting() { return this.INTERNAL_FlowWaiting( false, false, false ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting() { return this.INTERNAL_FlowWaiting( true, false, false ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting() { return this.INTERNAL_FlowWaiting( true, true, false ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting() { return this.INTERNAL_FlowWaiting( false, false, true ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting() { return this.INTERNAL_FlowWaiting( true, false, true ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting() { return this.INTERNAL_FlowWaiting( true, true, true ); }
			/// <summary>
			/// Every WaitingScreen entry lands here with the source pair 165, 28.
			/// onParametersPassCall carries the parameter overloads' OnParametersPass call, and
			/// onInstance is the caller's own action; both are forwarded to DoFlow untouched.
			/// </summary>
			private BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting( bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null ) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>( this, 165, 28, hide, hideWait, onParametersPassCall, onInstance, async ); }
			/// <summary>
			/// historyItem overloads: the captured item reaches the waiting screen through
			/// OnParametersPass.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( historyItem ); } ); }
			/// <summary>
			/// The onInstance overloads take it first in their signature but forward it as the
			/// fifth helper argument, after the parameter action. Trace: FlowWaiting(onInstance,
			/// item) gives DoFlow(this, 165, 28, false, false, passItem, onInstance, false).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( historyItem ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( historyItem ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( historyItem ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( historyItem ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( historyItem ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( historyItem ); }, onInstance ); }
			/// <summary>
			/// matchParameters overloads follow the same pattern with match parameters in place of
			/// a history item. Each of the four parameter sets has the same twelve combinations of
			/// flags and onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters ); }, onInstance ); }
			/// <summary>
			/// Parameters and result are delivered together in one two-argument OnParametersPass
			/// call.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters, matchResult ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters, matchResult ); }, onInstance ); }
			/// <summary>
			/// Adds restart as the third argument to OnParametersPass; the waiting screen decides
			/// what it does with it.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( false, false, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, false, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, true, false, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( false, false, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, false, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			/// <summary>
			/// Trace: FlowAsyncWaitHideWaiting(p, r, true) gives DoFlow(this, 165, 28, true, true,
			/// passAll, null, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); } ); }
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting( System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart ) { return this.INTERNAL_FlowWaiting( true, true, true, w => { w.OnParametersPass( matchParameters, matchResult, restart ); }, onInstance ); }
			/// <summary>
			/// Routes back to the arena info screen with no parameters.
			/// </summary>
			public virtual ArenaInfoScreen FlowArenaInfo() { return this.INTERNAL_FlowArenaInfo( false, false, false ); }
			public virtual ArenaInfoScreen FlowHideArenaInfo() { return this.INTERNAL_FlowArenaInfo( true, false, false ); }
			public virtual ArenaInfoScreen FlowWaitHideArenaInfo() { return this.INTERNAL_FlowArenaInfo( true, true, false ); }
			public virtual ArenaInfoScreen FlowAsyncArenaInfo() { return this.INTERNAL_FlowArenaInfo( false, false, true ); }
			public virtual ArenaInfoScreen FlowAsyncHideArenaInfo() { return this.INTERNAL_FlowArenaInfo( true, false, true ); }
			public virtual ArenaInfoScreen FlowAsyncWaitHideArenaInfo() { return this.INTERNAL_FlowArenaInfo( true, true, true ); }
			/// <summary>
			/// Uses 165, 164, the reverse of the pair the outer class uses to open the hero
			/// chooser. No shown caller fills the parameter or instance actions, so both reach
			/// DoFlow as null.
			/// </summary>
			private ArenaInfoScreen INTERNAL_FlowArenaInfo( bool hide, bool hideWait, bool async, System.Action<ArenaInfoScreen> onParametersPassCall = null, System.Action<ArenaInfoScreen> onInstance = null ) { return global::UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<ArenaInfoScreen>( this, 165, 164, hide, hideWait, onParametersPassCall, onInstance, async ); }
			
		}
	}
}
