/*
 * Admin-only console commands under the alias "mp" for testing matches. Custom invites a bot or a
 * player into the current custom game room. The Test, Real, Local and LocalAI overloads all go
 * through Start with fixed flags: Test is neither real nor emulated, Real sets real, and Local and
 * LocalAI set emulator. Start builds the matching parameters from the local profiles and opens the
 * WaitingScreen with them. Reconnect forces the disconnect path of a non-emulated battle, and Maps
 * prints each matchable map with its players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("mp")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Multiplayer : SubModuleBase
	{
		public enum LogLevel : byte
		{
			Low,
			Normal,
			High
		}

		public override void OnStart(UI.EditorTools.Console.ConsoleScreen screen)
		{
			base.OnStart(screen);
		}

		[Executable, Help("Send invite to current custom match")]
		public string Custom(int slotIndex, int userId)
		{
			if (CustomGameManager.IsInRoom())
			{
				// A negative user id is treated as a bot. For example, -5 creates a BotProfile
				// with server id -5 named "Test", while 0 or above sends an invite to a plain
				// Profile with that id.
				if (userId < 0)
				{
					var botProfile = new BotProfile();
					botProfile.SetServerUserId(userId);
					botProfile.SetUserName("Test");
					CustomGameManager.InviteBot(botProfile, slotIndex);
				}
				else
				{
					var friend = new SocialPlatforms.Profile();
					friend.SetServerUserId(userId);
					friend.SetUserName("Test");
					CustomGameManager.SendInvite(friend, slotIndex);
				}
			}
			else
			{
				// Outside a custom game room, nothing is created and only this message is
				// returned.
				return "No custom game room found";
			}

			return string.Empty;
		}

		[Executable, Help("Start specified real match")]
		public string Test(int mapId)
		{
			// Test passes Any for mode, mod type and AI complexity, with real and emulator both
			// false.
			return Start(mapId, Database.Map.Mode.Any, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, false, false);
		}

		[Executable, Help("Start specified real match")]
		public string Test(int mapId, Database.Map.Mode mode)
		{
			return Start(mapId, mode, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, false, false);
		}

		[Executable, Help("Start specified real match")]
		public string Test(int mapId, Gameplay.Modules.Mods.ModType modType)
		{
			return Start(mapId, Database.Map.Mode.Any, modType, AIComplexity.Any, false, false);
		}

		[Executable, Help("Start specified real match")]
		public string Real(int mapId)
		{
			// Real sets realMatch to true and keeps emulator off.
			return Start(mapId, Database.Map.Mode.Any, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, true, false);
		}

		[Executable, Help("Start specified real match")]
		public string Real(int mapId, Database.Map.Mode mode)
		{
			return Start(mapId, mode, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, true, false);
		}

		[Executable, Help("Start specified real match")]
		public string Real(int mapId, Gameplay.Modules.Mods.ModType modType)
		{
			return Start(mapId, Database.Map.Mode.Any, modType, AIComplexity.Any, true, false);
		}

		[Executable, Help("Start specified local match")]
		public string Local(int mapId)
		{
			// Local sets emulator to true and keeps realMatch off.
			return Start(mapId, Database.Map.Mode.Any, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, false, true);
		}

		[Executable, Help("Start specified local match")]
		public string Local(int mapId, Database.Map.Mode mode)
		{
			return Start(mapId, mode, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Any, false, true);
		}

		[Executable, Help("Start specified local match")]
		public string Local(int mapId, Gameplay.Modules.Mods.ModType modType)
		{
			return Start(mapId, Database.Map.Mode.Any, modType, AIComplexity.Any, false, true);
		}

		[Executable, Help("Start specified local match with Expert AIComplexity")]
		public string LocalAI(int mapId)
		{
			// This is the only overload that defaults to Expert rather than Any.
			return Start(mapId, Database.Map.Mode.Any, Gameplay.Modules.Mods.ModType.Any, AIComplexity.Expert, false, true);
		}

		[Executable, Help("Start specified local match with custom AIComplexity")]
		public string LocalAI(int mapId, AIComplexity aiComplexity)
		{
			return Start(mapId, Database.Map.Mode.Any, Gameplay.Modules.Mods.ModType.Any, aiComplexity, false, true);
		}

		[Executable, Help("Start specified match")]
		public string Start(int mapId, Database.Map.Mode mode, Gameplay.Modules.Mods.ModType modType, AIComplexity aiComplexity, bool realMatch, bool emulator, int playersCount = 1)
		{
			// FillForRatingMatch runs first, so every assignment below overrides what it filled
			// in.
			var matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();

			matchParameters.SetMode(mode);
			matchParameters.SetWinMode(modType);
			matchParameters.mapId = mapId;
			matchParameters.real = realMatch;
			matchParameters.emulator = emulator;
			// Hero infos come from the first playersCount local profiles, 1 by default. The hero
			// id and skins below come from profile 0 only.
			matchParameters.FillHeroInfos(SocialUtils.GetActive().GetLocalProfiles().GetRange(0, playersCount));
			matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile(0).heroClientId;
			// The skin lookups use the heroClientId set on the line above, so that assignment has
			// to come first.
			matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile(0).GetSkinIndex(matchParameters.heroClientId);
			matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile(0).GetSkinBuildingIndex(matchParameters.heroClientId);
			// The enum value is stored as a byte in the parameters.
			matchParameters.aiComplexity = (byte) aiComplexity;

			// The parameters reach the screen through the show callback, so the command returns
			// before any matching starts.
			WindowSystem.Show<WaitingScreen>((w) => { w.OnParametersPass(matchParameters); });

			return string.Empty;
		}

		[Executable, Help("Test server reconnect while gameplay")]
		public string Reconnect()
		{
			var battle = BRINOLIO.Gameplay.Battle.current;
			// Emulated battles count as "no multiplayer game". Otherwise OnDisconnected is called
			// directly to trigger the reconnect handling.
			if (battle == null || battle.matchingParameters.emulator) return "No multiplayer game";

			battle.OnDisconnected();

			return string.Empty;
		}

		[Executable, Help("List all maps")]
		public string Maps()
		{
			screen.AddLine("------------------------------------------------");

			// Maps are listed in ascending id order.
			var maps = MapsManager.GetMapsForMatching().OrderBy(x => x.id);

			foreach (var map in maps)
			{
				// Each map is loaded in full, with null for both remaining arguments, to get its
				// title and player list.
				var mapInfo = BaseManager<MapsManager>.instance.LoadMap(map.id, null, null);

				screen.AddLine("ID: {0}", map.id);
				screen.AddLine("Title: {0}", LocalizationSystem.Get(mapInfo.title));
				// Prints the player count, then each player as "team: color", joined with ", ".
				screen.AddLine("Players ({0}): {1}", mapInfo.GetPlayers().Count,
					string.Join(", ", mapInfo.GetPlayers().Select(pInfo => pInfo.team + ": " + pInfo.player.color).ToArray()));

				screen.AddLine(string.Empty);
			}

			screen.AddLine("------------------------------------------------");

			return string.Empty;
		}
	}
}
