/*
 * Provides typed navigation helpers for a custom-room screen built on a window flow system. Each
 * public Flow method is a thin wrapper that fixes three flags (hide, hideWait, async). Where a
 * wrapper takes arguments, it also passes a lambda that forwards them to the opened window's
 * OnParametersPass. Plain transitions go through WindowSystemFlow.DoFlow with a fixed current and
 * next number pair. The hero-chooser function instead opens its screen through WindowSystem.Show,
 * records the move with OnDoTransition, and can register a callback that later receives a
 * FlowFunctionHeroChooserFunctionRoutes object. That nested class offers the follow-on
 * transitions, whose current number 162 matches the function's next number.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Components;
using BRINOLIO;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.TvOS;

namespace BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom {
	/// <summary>
	/// Base class for the custom-room screen, derived from CustomContainer, whose Hide overloads
	/// the hero-chooser function uses. Every Flow method is virtual, so a subclass can override one
	/// entry point and still reach the private INTERNAL helpers through the others.
	/// </summary>
	public class CustomRoomScreenBase : CustomContainer {

		#region flow multiplayer-type-chooser
		/// <summary>
		/// Plain variant: hide, hideWait and async are all false.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, false);
		}
		/// <summary>
		/// The name encodes the flags: Hide sets hide, WaitHide sets hide and hideWait, and Async
		/// sets async. Here only hide is true.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowHideMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, false);
		}
		/// <summary>
		/// WaitHide sets both hide and hideWait. No wrapper in this class sets hideWait without
		/// also setting hide.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowWaitHideMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, false);
		}
		/// <summary>
		/// Async alone: only the async flag is true, so DoFlow gets false for hide and hideWait.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(false, false, true);
		}
		/// <summary>
		/// Async with Hide: passes (true, false, true), which leaves out only hideWait.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncHideMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, false, true);
		}
		/// <summary>
		/// Every flag set: FlowAsyncWaitHide passes (true, true, true) for hide, hideWait and
		/// async.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen FlowAsyncWaitHideMultiplayerTypeChooser() {
			return this.INTERNAL_FlowMultiplayerTypeChooser(true, true, true);
		}
		/// <summary>
		/// Shared body for the six type-chooser wrappers. None of them supplies the two callbacks,
		/// so both stay null and only the three flags differ between calls.
		/// </summary>
		private BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen INTERNAL_FlowMultiplayerTypeChooser(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onParametersPassCall = null, Action<BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser.MultiplayerTypeChooserScreen> onInstance = null) {
			// DoFlow receives this screen as the source, the fixed pair 161 (current) and 153
			// (next), the flags and the optional callbacks. Its typed result is returned as is.
			return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this,
			/*current*/ 161,
			/*next*/ 153,
			/*hide*/ hide,
			/*hideWait*/ hideWait,
			/*onParametersPassCall*/ onParametersPassCall,
			/*onInstance*/ onInstance,
			/*async*/ async
			);
		}
		#endregion
		#region flow custom-players-chooser
		/// <summary>
		/// Same pattern as the type-chooser group with 157 as the next number. The six wrappers
		/// cover every flag combination except hideWait without hide.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(false, false, false);
		}
		/// <summary>
		/// Hide only: (true, false, false), forwarded unchanged to the shared helper.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowHideCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(true, false, false);
		}
		/// <summary>
		/// Both hide flags set, async off: (true, true, false).
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowWaitHideCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(true, true, false);
		}
		/// <summary>
		/// Async only: (false, false, true).
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(false, false, true);
		}
		/// <summary>
		/// Async with hide but without the wait: (true, false, true).
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncHideCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(true, false, true);
		}
		/// <summary>
		/// All three flags true.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen FlowAsyncWaitHideCustomPlayersChooser() {
			return this.INTERNAL_FlowCustomPlayersChooser(true, true, true);
		}
		/// <summary>
		/// Differs from INTERNAL_FlowMultiplayerTypeChooser only in the next number; current stays
		/// 161, and both callbacks again default to null.
		/// </summary>
		private BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen INTERNAL_FlowCustomPlayersChooser(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen> onParametersPassCall = null, Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomPlayersChooser.CustomPlayersChooserScreen> onInstance = null) {
			return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this,
			/*current*/ 161,
			/*next*/ 157,
			/*hide*/ hide,
			/*hideWait*/ hideWait,
			/*onParametersPassCall*/ onParametersPassCall,
			/*onInstance*/ onInstance,
			/*async*/ async
			);
		}
		#endregion
		#region flow-function hero-chooser
		/// <summary>
		/// Function entry points have no async flag because this route is built by hand rather than
		/// through DoFlow. A non-null onFunctionEnds is wrapped in a callback registered on the
		/// opened window and later receives a routes object for the next step.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, onFunctionEnds);
		}
		/// <summary>
		/// Hide without waiting: the new screen is shown first and this screen is hidden
		/// afterwards.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, onFunctionEnds);
		}
		/// <summary>
		/// Hide and wait: this screen is hidden first and the new screen is opened from the Hide
		/// completion callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, onFunctionEnds);
		}
		/// <summary>
		/// The overloads without onFunctionEnds pass null. The helper then calls Show with no
		/// initializer and registers no completion callback.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction() {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, null);
		}
		/// <summary>
		/// Same as the overload above but with hide true, so this screen is hidden after the new
		/// one is shown.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction() {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, null);
		}
		/// <summary>
		/// Waiting hide with no completion handler: Show runs inside the Hide callback with a null
		/// initializer.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction() {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, null);
		}
		/// <summary>
		/// Opens the hero-chooser screen for the 161 to 162 link. When both hide and hideWait are
		/// set, this screen is hidden first; otherwise the new screen is shown first.
		/// onParametersPassCall is passed to Show unchanged in each of the four Show calls.
		/// </summary>
		private BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen INTERNAL_FlowFunctionHeroChooserFunction(bool hide, bool hideWait, Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, Action<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen> onParametersPassCall = null) {
			// Starts null. In the waiting branch it is assigned inside the Hide callback, so the
			// value returned at the end is the new window only if Hide ran that callback before
			// returning.
			BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen newWindow = null;
			// Looks up the attach item for the 161 to 162 link. The same item goes to Show and
			// Hide, and its index goes to OnDoTransition, so all three calls refer to one link.
			var item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(161, 162);
			// Waiting branch, taken only when both flags are true. With hideWait true but hide
			// false, the else branch runs and hideWait has no effect.
			if (hide == true && hideWait == true) {
				// Hide receives the item together with the callback. Everything inside the lambda,
				// including the transition record, happens only when Hide invokes it.
				this.Hide(() => {
					if (onFunctionEnds != null) {
						// The first argument to Show is an initializer run with the new window w.
						// It registers a function callback on w, so the caller learns which exit
						// the hero chooser took.
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(w => {
							// The lambda captures w, so the routes object built when the callback
							// fires wraps the same window that was shown here, paired with the
							// index the callback reports.
							UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index => {
								onFunctionEnds.Invoke(new FlowFunctionHeroChooserFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall, new object[] {
					});
					} else {
						// No completion handler: Show gets null as initializer, so nothing is
						// registered. The item, the parameters callback and the empty argument
						// array are the same as in the branch above.
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(null, item, onParametersPassCall, new object[] {
					});
					}
					// Reported after Show, using the item's index and the same 161 and 162 pair.
					// hide is always true on this path because the branch requires it.
					UnityEngine.UI.Windows.WindowSystem.OnDoTransition(
						item.index,
						161,
						162,
						hide
					);
				}, item);
			} else {
				// Immediate path, taken when hide or hideWait is false. It offers the same two
				// Show choices as the waiting branch, depending on whether onFunctionEnds is null.
				if (onFunctionEnds != null) {
					// The initializer registers the callback before Show returns its window.
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(w => {
						UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index => {
							onFunctionEnds.Invoke(new FlowFunctionHeroChooserFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall, new object[] {
					});
				} else {
					// Without a handler, the new window is opened with a null initializer, so no
					// function callback exists on it.
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen>(null, item, onParametersPassCall, new object[] {
				});
				}
				// Recorded straight after Show with the caller's hide flag, which can be true or
				// false on this path.
				UnityEngine.UI.Windows.WindowSystem.OnDoTransition(
					item.index,
					161,
					162,
					hide
				);
				// Hiding this screen comes last, after the new screen is shown and the transition
				// is recorded. With hide false, this screen is not hidden at all.
				if (hide == true) {
					this.Hide(item);
				}
			}
			// On the immediate path this is the window Show returned. On the waiting path it may
			// still be null, as noted where it is declared.
			return newWindow;
		}
		/// <summary>
		/// The Type overloads add an onParametersPassCall that hands the chosen
		/// HeroChooserScreen.Type to the new window's OnParametersPass. The flags match the untyped
		/// overload of the same name.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, onFunctionEnds, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// Hide variant with a Type: flags (true, false), and type is captured by the lambda for
		/// OnParametersPass.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, onFunctionEnds, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// Waiting hide with a Type. The lambda is created now but reaches Show only inside the
		/// Hide callback, and it still carries the captured type.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(Action<FlowFunctionHeroChooserFunctionRoutes> onFunctionEnds, BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, onFunctionEnds, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// A Type but no completion handler: onFunctionEnds is null, so only the parameters
		/// callback is passed through.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(false, false, null, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// Hide variant with no handler. The new window gets the type, and this screen is hidden
		/// after the transition is recorded.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowHideFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, false, null, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// Waiting hide with no handler: both flags true and onFunctionEnds null, with type
		/// forwarded through the parameters lambda.
		/// </summary>
		public virtual BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen FlowWaitHideFunctionHeroChooserFunction(BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser.HeroChooserScreen.Type type) {
			return this.INTERNAL_FlowFunctionHeroChooserFunction(true, true, null, (w) => {
				w.OnParametersPass(type);
			});
		}
		/// <summary>
		/// Handed to onFunctionEnds when the hero-chooser window fires its registered callback. It
		/// offers transitions whose current number is 162, the next number of the function link, so
		/// navigation continues from that point.
		/// </summary>
		public class FlowFunctionHeroChooserFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
			/// <summary>
			/// The window and the reported index go to the WindowRoutes base unchanged; this class
			/// declares no fields of its own.
			/// </summary>
			public FlowFunctionHeroChooserFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : base(window, index) { }
			#region flow waiting
			/// <summary>
			/// Waiting group. It has the same six flag wrappers as the outer groups, but DoFlow
			/// receives this routes object as its source instead of a screen.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting() {
				return this.INTERNAL_FlowWaiting(false, false, false);
			}
			/// <summary>
			/// Hide only: (true, false, false).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting() {
				return this.INTERNAL_FlowWaiting(true, false, false);
			}
			/// <summary>
			/// hide and hideWait set, async off.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting() {
				return this.INTERNAL_FlowWaiting(true, true, false);
			}
			/// <summary>
			/// Async only: (false, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting() {
				return this.INTERNAL_FlowWaiting(false, false, true);
			}
			/// <summary>
			/// Async with hide: (true, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting() {
				return this.INTERNAL_FlowWaiting(true, false, true);
			}
			/// <summary>
			/// All three flags true.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting() {
				return this.INTERNAL_FlowWaiting(true, true, true);
			}
			/// <summary>
			/// Shared body for every waiting overload. The parameters callback and onInstance
			/// default to null, and the argument overloads below fill them.
			/// </summary>
			private BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null) {
				// Fixed pair 162 (current) to 28 (next). Unlike the outer helpers, the source
				// passed is this routes object.
				return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this,
				/*current*/ 162,
				/*next*/ 28,
				/*hide*/ hide,
				/*hideWait*/ hideWait,
				/*onParametersPassCall*/ onParametersPassCall,
				/*onInstance*/ onInstance,
				/*async*/ async
				);
			}
			/// <summary>
			/// Each argument family comes in pairs: the overload without onInstance leaves it null,
			/// and the one with it passes it through as DoFlow's onInstance. This history-item
			/// family has twelve overloads and forwards the captured historyItem to
			/// WaitingScreen.OnParametersPass.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// onInstance comes before the data argument in the parameter list but is passed after
			/// the parameters lambda in the helper call.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant for a history item: flags (true, false, false).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// Same as above, with onInstance passed through to DoFlow.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// hide and hideWait with a history item; async stays false.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// Same flags, plus onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// Async only, forwarding historyItem.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// Async only, with onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// Async hide: (true, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// Async hide with onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// All flags true, forwarding historyItem.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(historyItem);
				});
			}
			/// <summary>
			/// Final history-item overload: all flags true, with onInstance.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(historyItem);
				}, onInstance);
			}
			/// <summary>
			/// Match-parameters family: the same twelve flag and onInstance combinations as the
			/// history-item family, forwarding matchParameters instead.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			/// <summary>
			/// onInstance is passed through unchanged. The matchParameters value captured at call
			/// time is what OnParametersPass receives.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant: (true, false, false).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// Waiting hide: (true, true, false).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// Async only: (false, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// Async hide: (true, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// All flags set, forwarding matchParameters alone.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters);
				}, onInstance);
			}
			/// <summary>
			/// Two-argument family: matchParameters and matchResult are forwarded together, in that
			/// order, to the two-argument OnParametersPass overload.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			/// <summary>
			/// As above, with onInstance passed through.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant with both match values.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// Waiting hide with both match values.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// Async only with both match values.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// Async hide with both match values.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// All flags set with both match values.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult);
				}, onInstance);
			}
			/// <summary>
			/// Three-argument family: restart is forwarded as given alongside the two match values,
			/// and this class does not read it.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			/// <summary>
			/// As above, with onInstance passed through.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(false, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant with restart.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, false, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			/// <summary>
			/// Waiting hide with restart.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, true, false, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			/// <summary>
			/// Async only with restart.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(false, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			/// <summary>
			/// Async hide with restart.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, false, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			/// <summary>
			/// All flags set with restart.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				});
			}
			/// <summary>
			/// Last waiting overload: all flags, onInstance, and all three values forwarded.
			/// </summary>
			public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, bool restart) {
				return this.INTERNAL_FlowWaiting(true, true, true, (w) => {
					w.OnParametersPass(matchParameters, matchResult, restart);
				}, onInstance);
			}
			#endregion
			#region flow custom-room
			/// <summary>
			/// Custom-room group. Its next number is 161, the same number the enclosing screen uses
			/// as current, so this route opens a CustomRoomScreen again from the function's end
			/// point.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(false, false, false);
			}
			/// <summary>
			/// Hide only: (true, false, false).
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowHideCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(true, false, false);
			}
			/// <summary>
			/// hide and hideWait set.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowWaitHideCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(true, true, false);
			}
			/// <summary>
			/// Async only.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(false, false, true);
			}
			/// <summary>
			/// Async hide: (true, false, true).
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncHideCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(true, false, true);
			}
			/// <summary>
			/// All three flags true.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncWaitHideCustomRoom() {
				return this.INTERNAL_FlowCustomRoom(true, true, true);
			}
			/// <summary>
			/// Same shape as INTERNAL_FlowWaiting, with the custom-room screen type and its own
			/// number pair.
			/// </summary>
			private BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen INTERNAL_FlowCustomRoom(bool hide, bool hideWait, bool async, Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onParametersPassCall = null, Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance = null) {
				// Fixed pair 162 (current) to 161 (next), with this routes object as the source.
				return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow(this,
				/*current*/ 162,
				/*next*/ 161,
				/*hide*/ hide,
				/*hideWait*/ hideWait,
				/*onParametersPassCall*/ onParametersPassCall,
				/*onInstance*/ onInstance,
				/*async*/ async
				);
			}
			/// <summary>
			/// clientType family: the captured ClientType is forwarded to the new room's
			/// one-argument OnParametersPass. It has twelve overloads, like the waiting families.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(false, false, false, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			/// <summary>
			/// onInstance variant; onInstance is passed to DoFlow after the parameters lambda.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(false, false, false, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant with clientType.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowHideCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, false, false, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, false, false, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// Waiting hide with clientType.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowWaitHideCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, true, false, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowWaitHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, true, false, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// Async only with clientType.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(false, false, true, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(false, false, true, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// Async hide with clientType.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncHideCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, false, true, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, false, true, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// All flags set with clientType.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncWaitHideCustomRoom(ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, true, true, (w) => {
					w.OnParametersPass(clientType);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncWaitHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, ClientType clientType) {
				return this.INTERNAL_FlowCustomRoom(true, true, true, (w) => {
					w.OnParametersPass(clientType);
				}, onInstance);
			}
			/// <summary>
			/// Players-and-mode family: playersCount and mode are forwarded in that order. No check
			/// on the range of playersCount is made here, so any int reaches OnParametersPass.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(false, false, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			/// <summary>
			/// As above, with onInstance passed through.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(false, false, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			/// <summary>
			/// Hide variant with playersCount and mode.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, false, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, false, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			/// <summary>
			/// Waiting hide with playersCount and mode.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowWaitHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, true, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowWaitHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, true, false, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			/// <summary>
			/// Async only with playersCount and mode.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(false, false, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(false, false, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			/// <summary>
			/// Async hide with playersCount and mode.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, false, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, false, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			/// <summary>
			/// All flags set with playersCount and mode.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncWaitHideCustomRoom(int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, true, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				});
			}
			/// <summary>
			/// Last overload: all flags, onInstance, and both values forwarded to the new room.
			/// </summary>
			public virtual BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen FlowAsyncWaitHideCustomRoom(Action<BRINOLIO.UI.TvOS.Multiplayer.Custom.CustomRoom.CustomRoomScreen> onInstance, int playersCount, BRINOLIO.Database.Map.Mode mode) {
				return this.INTERNAL_FlowCustomRoom(true, true, true, (w) => {
					w.OnParametersPass(playersCount, mode);
				}, onInstance);
			}
			#endregion
		}
		#endregion
	}
}
