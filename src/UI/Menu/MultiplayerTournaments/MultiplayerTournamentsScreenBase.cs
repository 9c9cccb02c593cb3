/*
 * Opens two other screens from this menu container, a waiting screen and a tournaments grid
 * screen, and every call goes through WindowSystemFlow.DoFlow. Each public method is a thin
 * overload. Its name fixes three flags (hide, hideWait, async), and for the waiting screen it
 * wraps the caller's data in a lambda that later calls OnParametersPass on the screen instance.
 * All waiting-screen overloads funnel into INTERNAL_FlowWaiting and all grid overloads into
 * INTERNAL_FlowMultiplayerTournamentsGrid, so those two private helpers are the only places that
 * call DoFlow. No fields exist, so nothing is shared between calls, and each method returns
 * whatever DoFlow returns.
 */
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.MultiplayerTournaments
{
	/// <summary>
	/// Every public method is virtual, so a derived screen can override a single transition and
	/// keep the others. The class passes itself as the first DoFlow argument, as a MenuContainer.
	/// </summary>
	public class MultiplayerTournamentsScreenBase : MenuContainer
	{
		/// <summary>
		/// Flags (hide, hideWait, async) = (false, false, false). No data callback and no instance
		/// callback are supplied, so both are passed as explicit nulls rather than left to the
		/// helper's defaults.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ()
		{
			return INTERNAL_FlowWaiting( false, false, false, null, null );
		}

		/// <summary>
		/// Flags (true, false, false): only hide is set, and the rest matches the plain form above.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ()
		{
			return INTERNAL_FlowWaiting( true, false, false, null, null );
		}

		/// <summary>
		/// Flags (true, true, false). Across the whole class, hideWait is true only when hide is
		/// also true; no overload passes hideWait true with hide false.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ()
		{
			return INTERNAL_FlowWaiting( true, true, false, null, null );
		}

		/// <summary>
		/// Flags (false, false, true): the Async prefix sets only the third flag, and hide and
		/// hideWait stay false.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ()
		{
			return INTERNAL_FlowWaiting( false, false, true, null, null );
		}

		/// <summary>
		/// Flags (true, false, true): the Hide variant with async added.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ()
		{
			return INTERNAL_FlowWaiting( true, false, true, null, null );
		}

		/// <summary>
		/// Flags (true, true, true): the only combination with all three set. The name pattern is
		/// always Async, then WaitHide or Hide, then the screen name, which gives six combinations
		/// per screen.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ()
		{
			return INTERNAL_FlowWaiting( true, true, true, null, null );
		}

		/// <summary>
		/// Single funnel for the waiting screen. The argument order changes on the way to DoFlow:
		/// async is the third parameter here but the last argument to DoFlow, and the two callbacks
		/// move ahead of it. hide, hideWait and async are all bool, so swapping their positions in
		/// this call would still compile but would send a flag into the wrong slot.
		/// </summary>
		private BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting ( bool hide, bool hideWait, bool async, System.Action<BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null, System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance = null )
		{
			// this identifies the calling container. 108 and 28 are fixed integers passed through
			// unchanged; the grid helper below passes 108 and 109. The result of DoFlow is
			// returned as is, with no null check here.
			return WindowSystemFlow.DoFlow<BattlePreparing.Waiting.WaitingScreen>( this, 108, 28, hide, hideWait, onParametersPassCall, onInstance, async );
		}
		
		/// <summary>
		/// Wraps historyItem in a closure. OnParametersPass(historyItem) runs only when DoFlow, or
		/// whatever it hands the closure to, invokes it with a WaitingScreen. onInstance keeps its
		/// default of null.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		/// <summary>
		/// Same as the overload above, but onInstance comes first and is forwarded as its own
		/// argument, separate from the data closure. DoFlow therefore receives two distinct
		/// delegates: the data closure in the onParametersPassCall slot and the caller's delegate
		/// in the onInstance slot.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}

		/// <summary>
		/// Hide variant of the history-item pair; only the first flag differs from the plain one.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		/// <summary>
		/// Takes onInstance first, as every onInstance overload in this class does, so the data
		/// arguments keep the same order in each group.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}

		/// <summary>
		/// WaitHide variant: hide and hideWait are both true, and async is false.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		/// <summary>
		/// Same flags as above, with the caller's onInstance also forwarded.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}

		/// <summary>
		/// Async variant for a history item: only the third flag is true.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}

		/// <summary>
		/// Flags (true, false, true) with the history-item closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}

		/// <summary>
		/// Flags (true, true, true) with the history-item closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); } );
		}

		/// <summary>
		/// Last history-item overload. It differs from the one above only in forwarding onInstance.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, ServerApi.HistoryListTO.HistoryItem historyItem )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(historyItem); }, onInstance );
		}
		
		/// <summary>
		/// From here on, the overloads carry a matching Parameters object instead of a history
		/// item. The flag mapping per name is the same as before; only the OnParametersPass
		/// overload inside the closure changes. WaitingScreen must therefore offer an
		/// OnParametersPass that accepts this type.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		/// <summary>
		/// Same as the plain matching form, with onInstance forwarded alongside the data closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}

		/// <summary>
		/// Hide variant for matching parameters, flags (true, false, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}

		/// <summary>
		/// WaitHide variant, flags (true, true, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}

		/// <summary>
		/// Async variant, flags (false, false, true).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}

		/// <summary>
		/// Flags (true, false, true) with the matching-parameters closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}

		/// <summary>
		/// Flags (true, true, true) with the matching-parameters closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); } );
		}

		/// <summary>
		/// Closes the matching-parameters group; the onInstance delegate is forwarded untouched.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters); }, onInstance );
		}
		
		/// <summary>
		/// Adds the matching Result. One closure captures both values and delivers them in a single
		/// OnParametersPass call, parameters first and result second.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		/// <summary>
		/// Same call, but the caller's onInstance goes to DoFlow as a separate delegate.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}

		/// <summary>
		/// Hide variant with parameters and result, flags (true, false, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}

		/// <summary>
		/// WaitHide variant with parameters and result, flags (true, true, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}

		/// <summary>
		/// Async variant with parameters and result, flags (false, false, true).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}

		/// <summary>
		/// Flags (true, false, true) with the two-value closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}

		/// <summary>
		/// Flags (true, true, true) with the two-value closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); } );
		}

		/// <summary>
		/// Closes the parameters-and-result group.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult); }, onInstance );
		}
		
		/// <summary>
		/// Adds restart as a third captured value, forwarded to OnParametersPass after parameters
		/// and result. A closure captures the parameter variable, not a snapshot. Nothing here
		/// assigns restart after the lambda is built, so the screen sees the value the caller
		/// passed.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		/// <summary>
		/// onInstance-first form of the restart overload. Its flags (false, false, false) match the
		/// plain name.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( false, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}

		/// <summary>
		/// Hide variant with restart, flags (true, false, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, false, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}

		/// <summary>
		/// WaitHide variant with restart, flags (true, true, false).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, true, false, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}

		/// <summary>
		/// Async variant with restart, flags (false, false, true).
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( false, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}

		/// <summary>
		/// Flags (true, false, true) with the three-value closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, false, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}

		/// <summary>
		/// Flags (true, true, true) with the three-value closure.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); } );
		}

		/// <summary>
		/// Last waiting-screen overload. Like every other overload, it ends in
		/// INTERNAL_FlowWaiting, so a change to how the waiting screen opens belongs in that helper
		/// and not in these wrappers.
		/// </summary>
		public virtual BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting ( System.Action<BattlePreparing.Waiting.WaitingScreen> onInstance, MultiplayerManager.Matching.Parameters matchParameters, MultiplayerManager.Matching.Result matchResult, bool restart )
		{
			return INTERNAL_FlowWaiting( true, true, true, ( BattlePreparing.Waiting.WaitingScreen w ) => { w.OnParametersPass(matchParameters, matchResult, restart); }, onInstance );
		}
		
		/// <summary>
		/// Grid screen transitions use the same six flag combinations as the waiting screen but
		/// have no data overloads, so every grid call passes both callbacks as null.
		/// </summary>
		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( false, false, false, null, null );
		}

		/// <summary>
		/// Flags (true, false, false) for the grid screen.
		/// </summary>
		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowHideMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( true, false, false, null, null );
		}

		/// <summary>
		/// Flags (true, true, false) for the grid screen; hideWait again appears only with hide.
		/// </summary>
		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowWaitHideMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( true, true, false, null, null );
		}

		/// <summary>
		/// Flags (false, false, true) for the grid screen.
		/// </summary>
		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowAsyncMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( false, false, true, null, null );
		}

		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowAsyncHideMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( true, false, true, null, null );
		}

		/// <summary>
		/// Flags (true, true, true) for the grid screen, the last public transition in the class.
		/// </summary>
		public virtual MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen FlowAsyncWaitHideMultiplayerTournamentsGrid ()
		{
			return INTERNAL_FlowMultiplayerTournamentsGrid( true, true, true, null, null );
		}

		/// <summary>
		/// Mirrors INTERNAL_FlowWaiting with the grid screen as the generic type. Its two callback
		/// parameters exist but receive only null from the callers in this class.
		/// </summary>
		private MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen INTERNAL_FlowMultiplayerTournamentsGrid ( bool hide, bool hideWait, bool async, System.Action<MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen> onParametersPassCall = null, System.Action<MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen> onInstance = null )
		{
			// Passes 108 and 109, with the same reordering as the waiting helper: async moves to
			// the last argument, after the two callbacks. Apart from the generic type, 109 in
			// place of 28 is the only difference from the waiting-screen call.
			return WindowSystemFlow.DoFlow<MultiplayerTournamentsGrid.MultiplayerTournamentsGridScreen>( this, 108, 109, hide, hideWait, onParametersPassCall, onInstance, async );
		}
	}
}
