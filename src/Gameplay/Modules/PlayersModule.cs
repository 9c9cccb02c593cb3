/*
 * Builds the battle's player roster from the map's player slots and the matchmaking connection
 * list, then drives each player through loading, ticking, restart and unload. OnLoadBegin creates
 * one Player per map slot and appends a neutral and a spectator Player. CacheLinks then derives
 * me, players and the four team arrays from allPlayers. Loading finishes asynchronously: race
 * loads run player by player, then the skin atlas is built, then the distinct hero infos load, and
 * only then does the base load complete. Alliance and enemy queries depend on the battle mode:
 * COOP groups players by team, and FFA treats each player as alone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Gameplay.Modules {
	[Serializable]
	public class PlayersModule : ModuleBase {
		/// <summary>
		/// Relation kinds tested by CompareMyRelations.
		/// </summary>
		public enum PlayersFilter : byte {
			All = 0,
			Me,
			AlliesAndMe,
			Allies,
			Enemies,
			Neutral,
			EnemiesAndNeutral,
		}

		public MultiplayerManager.Matching.Result.SpectatorConnectionInfo connectedSpectator;
		public MultiplayerManager.Matching.Result.PlayerConnectionInfo[] connectedPlayers;

		/// <summary>
		/// Position of the local player in connectedPlayers, or -1 when none was given or
		/// Array.IndexOf found no match. When no spectator is connected, CacheLinks indexes
		/// connectedPlayers with it, so it must then be a valid position.
		/// </summary>
		public int activePlayerIndex;

		/// <summary>
		/// Not serialized; CacheLinks sets it again from activePlayerIndex.
		/// </summary>
		[global::Serialization.SerializationSkip]
		MultiplayerManager.Matching.Result.PlayerConnectionInfo activePlayer;

		/// <summary>
		/// When set, both IsMy overloads return its result for every object and ignore ownership.
		/// </summary>
		public Func<bool> isMeCheck;

		/// <summary>
		/// Layout after OnLoadBegin: map slots at 0..n-1, the neutral player at n and the spectator
		/// at n+1, with each Player.index equal to its position.
		/// </summary>
		public Player[] allPlayers;

		public Player[] players { get; private set; }
		public Player me { get; private set; }
		public Player neutral { get; private set; }
		public Player spectator { get; private set; }

		public Player[] team1 { get; private set; }
		public Player[] team2 { get; private set; }
		public Player[] team3 { get; private set; }
		public Player[] team4 { get; private set; }

		public Player[][] teams { get; private set; }

		/// <summary>
		/// Maps Player.index to a position in allPlayers. It is filled in OnLoadEnd, and GetByIndex
		/// falls back to a linear search while it is empty.
		/// </summary>
		Cache playerIndexToArrayIndex = new Cache();

		public PlayersModule(Battle battle, GameplayComponent root, MultiplayerManager.Matching.Result.PlayerConnectionInfo[] connectedPlayers, MultiplayerManager.Matching.Result.SpectatorConnectionInfo spectator, MultiplayerManager.Matching.Result.PlayerConnectionInfo activePlayer) : base(battle, root) {
			this.connectedPlayers = connectedPlayers;
			this.connectedSpectator = spectator;

			activePlayerIndex = -1;
			if (activePlayer == null) {
			} else {
				this.activePlayer = activePlayer;
				activePlayerIndex = Array.IndexOf(this.connectedPlayers, this.activePlayer);
			}
		}

		public override ModuleGroup group { get { return ModuleGroup.Gameplay; } }

		public override int GetLoadingFrames() {
			return 100;
		}

		public override void OnLoadBegin(System.Action callback) {
			Debug.Log("PlayersModule OnLoadBegin 0");

			var mapPlayers = this.battle.map.players.GetList();
			var playersCount = mapPlayers.Count();
			// Room for every map slot plus the neutral and spectator players; 4 slots allocate 6
			// entries.
			this.battle.currentState.players.Allocate(playersCount + 1 + 1);

			// The first registration covers the race loads over every allPlayers entry, and the
			// second covers the slot loop below; 4 slots register 6 + 4 = 10.
			this.LoadingRegisterIterations(playersCount + 1 + 1);
			this.players = new Player[playersCount];
			this.allPlayers = new Player[playersCount + 1 + 1];
			this.LoadingRegisterIterations(playersCount);

			Debug.Log("PlayersModule OnLoadBegin 1");

			int i = 0;
			for (i = 0; i < playersCount; i++) {
				Debug.Log(string.Format("PlayersModule LOAD PLAYER: {0}", i));
				var mapPlayer = mapPlayers[i];

				// Map slots and connections are paired by color. The result is dereferenced below
				// without a null check, so each slot needs a connection of its color.
				var connectedPlayer = this.connectedPlayers.FirstOrDefault(info => {
					return mapPlayer.player.color == info.info.GetColor();
				});

				var playerInfo = mapPlayer.player;
				// A hero fixed by the map overrides the connected user's hero, so the race lookup
				// below uses the map's hero.
				if (mapPlayer.hero != null) {
					connectedPlayer.user.hero.clientId = mapPlayer.hero.clientId;
				}

				// The map slot's own race wins; otherwise the race comes from the user's hero at
				// its level.
				var raceInfo = mapPlayer.race != null ? mapPlayer.race : HeroesManager.GetInfo(connectedPlayer.user.hero.clientId, connectedPlayer.user.hero.level).race;

				AIComplexityInfo aiInfo = null;
				// In a campaign, or when a non-default complexity is chosen, the slot's info for
				// that complexity is used. That falls back to a random AI of the same complexity,
				// then to a random AI of any complexity. Otherwise the first AI matching the
				// connection's own complexity is taken.
				if (CampaignManager.IsActive() || battle.matchingParameters.GetAIComplexity() != BRINOLIO.Managers.AIComplexity.Default) {
					var aiComplexity = this.battle.matchingParameters.GetAIComplexity();
					var complexityInfo = mapPlayer.GetComplexityInfo(aiComplexity);

					aiInfo = complexityInfo.aiComplexityInfo ?? AIManager.GetRandomInfo(Battle.current.map.preferences.aiAlgorithm, complexityInfo.aiComplexity);
					aiInfo = aiInfo ?? AIManager.GetRandomInfo(Battle.current.map.preferences.aiAlgorithm, BRINOLIO.Managers.AIComplexity.Any);
				} else {
					aiInfo = AIManager.GetFirst(Battle.current.map.preferences.aiAlgorithm, connectedPlayer.GetAIComplexity());
				}

				// i becomes the player's index, so the index matches the array position.
				var player = new Player(this.battle,
					i,
					connectedPlayer.user,
					playerInfo,
					raceInfo,
					mapPlayer.team,
					connectedPlayer.isBot,
					aiInfo);
				this.allPlayers[i] = player;

				player.RegisterNetworkObject(NetworkGroup.Players);

				LoadingCompleteIteration();
			}

			Debug.Log("PlayersModule OnLoadBegin 2");

			var neutralPlayerInfo = BRINOLIO.Database.Managers.DatabaseManager.GetFilteredFirst<PlayerInfo>(p => p.isNeutral);
			// The spectator gets a copy of the neutral PlayerInfo, so GetByInfo with the database
			// instance finds the neutral player and not the spectator.
			var spectatorPlayerInfo = UnityEngine.Object.Instantiate(neutralPlayerInfo);

			// After the loop, i equals the slot count, so the neutral player gets index n and the
			// spectator gets n + 1.
			this.neutral = new Player(this.battle,
				i,
				null,
				neutralPlayerInfo,
				this.battle.map.preferences.neutralRace,
				BRINOLIO.Database.MapInfo.Team.None,
				false,
				null);

			this.spectator = new Player(this.battle,
				i + 1,
				null,
				spectatorPlayerInfo,
				this.battle.map.preferences.neutralRace,
				BRINOLIO.Database.MapInfo.Team.None,
				false,
				null);

			this.allPlayers[i] = this.neutral;
			this.allPlayers[i + 1] = this.spectator;

			// Only the neutral player is registered on the network here; the spectator is not.
			this.neutral.RegisterNetworkObject(NetworkGroup.Players);

			// CacheLinks needs allPlayers fully filled, including the spectator, which it may
			// assign to me.
			CacheLinks();
			CheckDebuteWriting();

			// This query is lazy, so it is evaluated again each time it is enumerated: once by the
			// sequence loader and once in the OnLoadLate loop.
			var heroes = this.allPlayers.Where(x => x.heroInfo != null).Select(x => x.heroInfo).Distinct();

			var stopWatch = System.Diagnostics.Stopwatch.StartNew();

			Debug.Log("PlayersModule OnLoadBegin 3");

			// The finishing callback is passed first, then the per-player step, then the list.
			// Each race load completes one loading iteration before the next player starts.
			// base.OnLoadBegin runs only after the texture and every hero's OnLoad have finished,
			// so callback fires last.
			ME.Utilities.CallInSequence<Player>(() => {
				Debug.Log(this + " loaded players in " + (stopWatch.ElapsedMilliseconds / 1000f) + " seconds");
				this.CompileTexture(() => {
					LoadingCompleteIteration();
					Debug.Log(this + " loaded compile texture in " + (stopWatch.ElapsedMilliseconds / 1000f) + " seconds");
					ME.Utilities.CallInSequence<HeroInfo>(() => { 
						Debug.Log(this + " completely loaded in " + (stopWatch.ElapsedMilliseconds / 1000f) + " seconds");
						foreach (var item in heroes) {
							item.OnLoadLate();
						}

						base.OnLoadBegin(callback);   
					}, heroes, (item, c) => item.OnLoad(c), false);
				});

			}, (player, c) => {
				player.race.OnLoad(this.allPlayers, player.heroInfo, player.skinIndex, player.skinBuildingIndex, player.info.color, () => {
					this.LoadingCompleteIteration();
					c();
				});
			}, this.allPlayers);
		}

		/// <summary>
		/// Generates the skin texture and installs it as the gameplay screen's render atlas before
		/// continuing the load chain.
		/// </summary>
		void CompileTexture(System.Action callback) {
			SkinsManager.GenerateTexture(texture => {
				var gameplayScreen = this.root.GetWindow<GameplayScreen>();
				gameplayScreen.renderEngine.SetAtlas(texture);
				callback();
			});
		}

		/// <summary>
		/// While a debut is being written, isMeCheck makes every object count as the local
		/// player's.
		/// </summary>
		void CheckDebuteWriting() {
			if (DebutPlayer.writeDebut) {
				isMeCheck = () => true;
			}
		}

		/// <summary>
		/// Unloads every player, including the neutral and spectator, and then drops the references
		/// to them.
		/// </summary>
		public override void OnUnload(System.Action callback) {
			SkinsManager.Clean();

			for (int i = 0; i < this.allPlayers.Length; ++i) {
				this.allPlayers[i].Unload();
			}
			this.allPlayers = null;

			this.players = null;

			this.connectedPlayers = null;
			this.activePlayer = null;
			this.me = null;
			this.neutral = null;
			this.team1 = null;
			this.team2 = null;
			this.team3 = null;
			this.team4 = null;
			base.OnUnload(callback);
		}

		/// <summary>
		/// Runs after OnLoadBegin has filled players, and from here on GetByIndex uses the index
		/// cache. The pad-color call reads me, which CacheLinks must already have set.
		/// </summary>
		public override void OnLoadEnd() {
			base.OnLoadEnd();
			foreach (var player in this.players) {
				player.OnLateInit();
			}
			this.CreateCache();

			if (PSNManager.initialized) {
				PSNManager.SetPadColor(this.me.GetBackgroundColor());
			}
		}

		public override void AdvanceTick(float deltaTime) {
			for (int i = 0; i < this.players.Length; ++i) {
				var player = this.players[i];
				player.AdvanceTick(deltaTime);
			}
		}

		/// <summary>
		/// A connected spectator makes the spectator player local. Otherwise the local player is
		/// the non-bot-only map slot whose color matches the active connection, and that slot's
		/// PlayerInfo is then found in allPlayers. The team arrays are built from allPlayers, so
		/// players with Team.None belong to none of them.
		/// </summary>
		void CacheLinks() {
			if (this.connectedSpectator != null) {
				this.me = this.spectator;
			} else {
				this.activePlayer = this.connectedPlayers[this.activePlayerIndex];
				var myPlayer = activePlayer;
				var playerInfo = MapsManager.instance.GetPlayerFirst(this.battle.map, p => !p.botOnly && p.player.color == myPlayer.info.GetColor());
				this.me = this.GetByInfo(playerInfo);
				this.me.isLocal = true;
			}

			this.players = allPlayers.Where(p => !p.info.isNeutral).ToArray();
			this.neutral = allPlayers.FirstOrDefault(p => p.info.isNeutral);
			this.teams = new Player[4][];
			this.teams[0] = this.team1 = GetByTeam(BRINOLIO.Database.MapInfo.Team.Team1);
			this.teams[1] = this.team2 = GetByTeam(BRINOLIO.Database.MapInfo.Team.Team2);
			this.teams[2] = this.team3 = GetByTeam(BRINOLIO.Database.MapInfo.Team.Team3);
			this.teams[3] = this.team4 = GetByTeam(BRINOLIO.Database.MapInfo.Team.Team4);
		}
		
		/// <summary>
		/// True if forPlayer owns a point whose value is at least 1, an upgrading point whose
		/// upgrade has positive increaseTime, or a point still producing. It is also true if any
		/// non-empty unit group has forPlayer as an owner, or if a soul not marked for destruction
		/// targets forPlayer.
		/// </summary>
		public bool HasAnyUnit(Player forPlayer) {
			var list = this.battle.gameplay.points;
			for (var i = 0; i < list.Count; ++i) {
				var item = list[i];
				if (item.GetOwner() != forPlayer) continue;
				if (item.GetValue() >= 1f) {
					return true;
				}
				if (item.baseModule.IsUpgrading() && item.baseModule.values.upgradeResult.parameters.increaseTime > 0f) {
					return true;
				}
				if (item.baseModule.buildingInfo.parameters.increaseTime > 0f && item.houseModule.values.productionSpeedCoefficient > 0f) {
					return true;
				}
			}

			for (var group = this.battle.units.groups.first; group != null; group = group.next) {
				if (group.count > 0) {
					if (group.HasOwner(forPlayer)) {
						return true;
					}
				}
			}

			var souls = this.battle.units.souls;
			for (var i = 0; i < souls.Count; ++i) {
				var item = souls[i];
				if (item.needToDestroy) continue;
				if (item.targetOwner != forPlayer) continue;
				return true;
			}

			return false;
		}

		/// <summary>
		/// In COOP this returns the first other teammate in allPlayers that is not the neutral
		/// player. In every other case, or with no teammate, it returns the neutral player.
		/// </summary>
		public Player GetAlly(Player toPlayer) {
			var mode = this.battle.parameters.common.mode;
			if (mode == Mode.COOP) {
				var ally = this.allPlayers.FirstOrDefault((item) => item != toPlayer && item != neutral && item.team == toPlayer.team);
				if (ally != null) {
					return ally;
				}
			}

			return neutral;
		}

		/// <summary>
		/// Two players with neutral info are always allied. In COOP, players are allied when they
		/// share a team other than None. In other modes a player is allied only with the player of
		/// the same index, which is itself.
		/// </summary>
		public bool InAlliance(Player player1, Player player2) {
			if (player1 == null || player2 == null) return false;
			if (player1.info.isNeutral && player2.info.isNeutral) return true;

			var mode = this.battle.parameters.common.mode;
			if (mode == Mode.COOP) {
				return player1.team != BRINOLIO.Database.MapInfo.Team.None && player2.team != BRINOLIO.Database.MapInfo.Team.None && player1.team == player2.team;
			}
			
			return player1.index == player2.index;
		}

		/// <summary>
		/// FFA counts living players. COOP counts the teams with at least one living non-neutral
		/// member, and the break stops after the first one found. Any other mode returns 0.
		/// </summary>
		public int GetAliveTeamsCount() {
			var mode = this.battle.parameters.common.mode;
			var count = 0;
			if (mode == Mode.FFA) {
				for (int i = 0; i < this.players.Length; ++i) {
					if (!this.players[i].dead) {
						count++;
					}
				}
			}
			else if (mode == Mode.COOP) {
				for (int i = 0; i < this.teams.Length; ++i) {
					foreach(var player in this.teams[i]) {
						if (player == this.neutral || player.dead) continue;
						count++;
						break;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// COOP returns teammates without toPlayer. FFA returns a list holding only toPlayer, and
		/// other modes return null.
		/// </summary>
		public System.Collections.Generic.List<Player> GetAllies(Player toPlayer) {
			var mode = this.battle.parameters.common.mode;
			if (mode == Mode.COOP) {
				return this.players.Where((item) => item != toPlayer && item.team == toPlayer.team).ToList();
			} else if (mode == Mode.FFA) {
				return new System.Collections.Generic.List<Player>() {
					toPlayer
				};
			}

			return null;
		}

		/// <summary>
		/// COOP returns players on other teams and FFA returns everyone but toPlayer. Other modes
		/// return null.
		/// </summary>
		public System.Collections.Generic.List<Player> GetEnemies(Player toPlayer) {
			var mode = this.battle.parameters.common.mode;
			if (mode == Mode.COOP) {
				return this.players.Where(item => item != toPlayer && item.team != toPlayer.team).ToList();
			} else if (mode == Mode.FFA) {
				return this.players.Where(item => item != toPlayer).ToList();
			}

			return null;
		}

		/// <summary>
		/// Fills the cache with key p.index and value i. With 4 slots the neutral player's index 4
		/// maps to position 4.
		/// </summary>
		public void CreateCache() {
			this.playerIndexToArrayIndex.Fill(this.allPlayers, (p, i) => p.index, (p, i) => i);
		}

		public Player GetByColor(BRINOLIO.Database.RaceInfo.PlayerColor playerColor) {
            foreach (var p in this.allPlayers) {
                if (p.info.color == playerColor) {
	                return p;
                }
            }
            return null;
        }

        /// <summary>
        /// -1 means no player. In editor mode, or before CreateCache, the player is found by a
        /// linear search over allPlayers.
        /// </summary>
        public Player GetByIndex(int index) {
			if (index == -1) return null;
			if (this.battle.HasMode(Battle.Mode.Editor) == true) {
				return this.allPlayers.FirstOrDefault(p => p.index == index);
			}

			if (this.playerIndexToArrayIndex.IsEmpty() == true) {
				return this.allPlayers.FirstOrDefault(p => p.index == index);
			}
			return this.allPlayers[this.playerIndexToArrayIndex.GetValue(index)];
		}

		/// <summary>
		/// Compares PlayerInfo instances, not their contents.
		/// </summary>
		public Player GetByInfo(PlayerInfo info) {
			foreach (var p in this.allPlayers) {
				if (p.info == info) {
					return p;
				}
			}
			return null;
		}

		public bool IsMy(SceneObjectInfo obj) {
			if (this.isMeCheck != null) return this.isMeCheck();
			return obj.GetOwner() == me;
		}

		/// <summary>
		/// A point counts as mine while either kind of hypnosis modificator gives it to me, even if
		/// its recorded owner is someone else; the skill modificator must also not be reverted.
		/// </summary>
		public bool IsMy(SceneObject obj) {
			if (this.isMeCheck != null) return this.isMeCheck();
			var point = obj.info as BRINOLIO.Gameplay.Modules.Gameplay.PointInfo;
			if (point != null) {
				if (point.values.skills.SkillsOfType<BRINOLIO.Database.Skills.PointsHypnosis.Modificator>().Any(x => !x.reverted && x.newOwner == me) == true) {
					return true;
				}
			}
			if (point != null) {
				if (point.HasAnyModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>(x => x.owner == me) == true) {
					return true;
				}
			}
			return obj.info.GetOwner() == me;
		}

		public Player[] GetByTeam(MapInfo.Team team) {
			return this.allPlayers.Where(p => p.team == team).ToArray();
		}

		/// <summary>
		/// Enemies excludes the case where player is the neutral one. Neutral tests player, not
		/// playerTo.
		/// </summary>
		public bool CompareMyRelations(Player player, Player playerTo, PlayersFilter relations) {
			if (player == null || playerTo == null) return false;
			switch (relations) {
				case PlayersFilter.All:
					return true;
				case PlayersFilter.Me:
					return playerTo == player;
				case PlayersFilter.Allies:
					return player != playerTo && this.InAlliance(player, playerTo);
				case PlayersFilter.AlliesAndMe:
					return this.InAlliance(player, playerTo);
				case PlayersFilter.Enemies:
					return this.neutral != player && this.InAlliance(player, playerTo) == false;
				case PlayersFilter.EnemiesAndNeutral:
					return this.InAlliance(player, playerTo) == false;
				case PlayersFilter.Neutral:
					return this.neutral == player;
			}
			return false;
		}

		/// <summary>
		/// Position i in the saved list is treated as a player index. Values are copied for every
		/// player found, but only non-neutral players then rebuild their own state.
		/// </summary>
		public void RestoreState(BattleState.Players playersState) {
			for (int i = 0; i < playersState.list.Length; ++i) {
				var state = playersState.list[i];
				var player = this.GetByIndex(i);
				if (player == null) continue;
				player.values.CopyFrom(state.values);
			}

			for (int i = 0; i < this.players.Length; ++i) {
				var player = this.players[i];
				if (player == null) continue;
				player.RestoreState();
			}
		}

		public void ClearSkillEffects() {
			foreach (var player in this.allPlayers) {
				player.RemoveVisualEffects();
			}
		}

		public override void OnRestart() {
			base.OnRestart();
			for (int i = 0; i < this.players.Length; ++i) {
				this.players[i].Reset();
			}
		}

		/// <summary>
		/// colorIndex is compared with the player's color enum cast to a byte. Unknown colors are
		/// ignored.
		/// </summary>
		public void OnPlayerDisconnectedFromServer(int colorIndex) {
			var player = this.players.FirstOrDefault(x => colorIndex == (byte)x.info.color);
			if(player == null) {
				return;
			}
			player.hasBeenDisconnected = true;
		}

		public override void Update(float deltaTime) {
			base.Update(deltaTime);
			for (int i = 0; i < this.players.Length; ++i) {
				this.players[i].Update(deltaTime);
			}
		}

	}

}
