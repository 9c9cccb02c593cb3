/*
 * End-of-match results screen. The caller passes battle results, the drop, the history item and
 * onContinue through OnParametersPass before showing it. OnShowBegin resets result to None and
 * fills the header, map info, player list, chest and buttons from the history item. Each button
 * handler records its choice in result and then invokes onContinue, so the caller reads result to
 * learn which action was picked; only the first press per showing counts. When the show ends, a
 * local victory outside a custom room opens a roulette built from the losing players' heroes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using BRINOLIO.UI.Mobile.Profile.ProfilePopup;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch
{
	public class EndMatchScreen : EndMatchScreenBase
	{
		#region enums
		
		/// <summary>
		/// The player's chosen action, read by whoever handles onContinue; it stays None until a
		/// button is pressed.
		/// </summary>
		public enum Result : byte
		{
			None,
			Continue,
			Rematch,
			Replay,
		}
		
		#endregion
		
		public Result result;
		
		public LocalizationKey keyVictory;
		public LocalizationKey keyDefeat;
		
		private TextComponent header;
		private MapInfoComponent mapInfo;
		private PlayersComponent players;
		private ChestComponent chest;
		private ButtonComponent repeatButton;
		private ButtonComponent replayButton;
		private ButtonComponent continueButton;
		
		private Results battleResults;
		
		private BattleDropTO resultBattleDrop;
		
		private BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem;
		
		private Action onContinue;
		
		/// <summary>
		/// Cached by SetInfo so that DoContinue knows whether to offer the rate-us flow.
		/// </summary>
		private bool isVictory;
		
		public void OnParametersPass(Results battleResults,
		                             BattleDropTO resultBattleDrop, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem, Action onContinue)
		{
			this.battleResults = battleResults;
			this.resultBattleDrop = resultBattleDrop;
			this.historyItem = historyItem;
			this.onContinue = onContinue;
		}
		
		public override void OnInit()
		{
			base.OnInit();
			
			this.GetLayoutComponent(out this.header, LayoutTag.Relults);
			this.GetLayoutComponent(out this.mapInfo, LayoutTag.MapInfo);
			this.GetLayoutComponent(out this.players, LayoutTag.ScoreList);
			this.GetLayoutComponent(out this.chest, LayoutTag.Chest);
			this.GetLayoutComponent(out this.repeatButton, LayoutTag.BtnClaim);
			this.GetLayoutComponent(out this.replayButton, LayoutTag.BtnReplay);
			this.GetLayoutComponent(out this.continueButton, LayoutTag.BtnContinue);
			this.replayButton.showOnStart = false;
		}
		
		public override void OnDeinit(Action callback)
		{
			base.OnDeinit(callback);
			
			// References passed in for one showing are dropped when the window is deinitialized.
			this.resultBattleDrop = null;
			this.historyItem = null;
			this.onContinue = null;
		}
		
		public override void OnShowBegin()
		{
			base.OnShowBegin();
			
			// The reset lets the button handlers accept one press again for this showing.
			this.result = Result.None;
			this.SetInfo(this.historyItem);
		}
		
		public override void OnShowEnd()
		{
			base.OnShowEnd();
			
			if (this.battleResults.localStatus == Results.LocalStatus.Victory)
			{
				if (!CustomGameManager.IsInRoom())
				{
					// Each player with win false contributes one hero, looked up by client id and
					// hero level.
					var heroes = this.historyItem.players.Where(x => x.win == false).Select(x => HeroesManager.GetInfo(x.heroClientId, x.heroLevel)).ToArray();
					WindowSystem.Show<RouletteScreen>(x => x.OnParametersPass(heroes));
				}
			}
		}
		
		public void SetInfo(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			bool IS_DEFEAT = false;
			bool IS_VICTORY = true;
			
			// A rematch is allowed only when battleType, read as a byte, equals 2; this flag
			// drives both the chest and the rematch button.
			bool isRematchAllowed = (byte)historyItem.battleType == 2;
			// The local user must appear among the players, because First throws when nothing
			// matches.
			bool isVictory = historyItem.players.First(x => x.userInfo.userId == SocialUtils.GetActive().GetLocalProfile(0).serverUserId).win;
			this.isVictory = isVictory;
			
			this.header.SetText(!isVictory ? this.keyDefeat : this.keyVictory);
			
			this.mapInfo.SetInfo(historyItem);
			
			this.players.SetInfo(historyItem, this.DoOpenProfile);
			
			// IS_DEFEAT is false, so a chest is shown only when a rematch is not allowed, the
			// local player won, and a drop exists.
			bool isSomthingGranted = (isRematchAllowed == IS_DEFEAT && isVictory &&
			                          this.resultBattleDrop != null);
			
			this.chest.GetLayoutRoot().ShowHide(isSomthingGranted);
			if (isSomthingGranted == true)
			{
				var chestInfo = ChestsManager.GetItem(this.resultBattleDrop.slotChest.clientId);
				// IsNoSlot selects which of the chest's two views is shown.
				this.chest.SetInfo(chestInfo, this.resultBattleDrop.IsNoSlot());
			}
			else if (this.resultBattleDrop == null)
			{
				Debug.LogWarning("this.resultBattleDrop is null");
			}
			
			// IS_VICTORY is true, so the rematch button appears only when a rematch is allowed.
			this.repeatButton.ShowHide(isRematchAllowed == IS_VICTORY);
			this.repeatButton.SetCallback(this.DoRematch);
			
			this.replayButton.SetCallback(this.DoReplay);
			// Replay is hidden while a campaign is active.
			replayButton.ShowHide(!CampaignManager.IsActive());
			
			this.continueButton.SetCallback(this.DoContinue);
		}
		
		public void DoOpenProfile(long userId)
		{
			Debug.Log(string.Format("DoOpenProfile: {0}", userId));
			WindowSystem.Show<ProfilePopupScreen>(x => x.OnParametersPass(userId));
		}
		
		public void DoRematch()
		{
			Debug.Log("DoRematch");
			// The same guard appears in all three handlers, so a second press, or a press of
			// another button, cannot fire onContinue twice.
			if (this.result != Result.None)
			{
				return;
			}
			this.result = Result.Rematch;
			if (this.onContinue != null)
			{
				this.onContinue();
			}
		}
		
		public void DoReplay()
		{
			Debug.Log("DoReplay");
			if (this.result != Result.None)
			{
				return;
			}
			this.result = Result.Replay;
			if (this.onContinue != null)
			{
				this.onContinue();
			}
		}
		
		public void DoContinue()
		{
			Debug.Log("DoContinue");
			if (this.result != Result.None)
			{
				return;
			}
			this.result = Result.Continue;
			// On a victory, CheckRateUs receives two paths. One runs the rate-us flow and
			// continues when it ends; the other continues directly, and CheckRateUs decides which
			// runs. A defeat continues at once.
			if (this.isVictory)
			{
				RateUsManager.CheckRateUs(() => FlowFunctionRateUs((OnRateUsFlowEndsCallback) =>
				                                                { if (this.onContinue != null) this.onContinue(); }),
				                          () => { if (this.onContinue != null) this.onContinue(); });
			}
			else
			{
				if (onContinue != null)
				{
					onContinue();
				}
			}
		}
	}
}
