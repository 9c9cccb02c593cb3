/*
 * Tracks which players are still in the match and decides when the match ends. The per-player
 * alive flags and the active flag are kept in the current battle state's game-mod values, not in
 * this object. On load every player slot starts alive, a Conquest mod is always started, and other
 * mods are picked from win-mode bits. Each simulation tick advances the mods and then re-checks
 * winners, and in COOP or FFA mode the match ends once at most one player or team is alive. The
 * defeat methods clear flags and trigger that check, and the local human player's result is held
 * back until all other players have been handled.
 */
using System;
using System.Collections.Generic;
using ME.Events;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Mods.Impl;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using System.Linq;

namespace BRINOLIO.Gameplay.Modules.Mods {

    [Serializable]
    public class Module : ModuleBase, IGameplayControl {

        #region EVENT HANDLERS
        /// <summary>
        /// Stored by HandlePlayer when the local human player comes up during a winner check.
        /// HandleLocalPlayer runs it afterwards, so the local result is applied after every other
        /// player's.
        /// </summary>
        private Action<Player> localPlayerCallback = null;
        private Player localPlayer = null;
        #endregion EVENT HANDLERS

        #region EVENTS
        /// <summary>
        /// Raised with the local player when that player leaves the match, from HandleLocalPlayer
        /// or the FFA defeat paths. It is set to null on unload.
        /// </summary>
        [NonSerialized]
        public PlayerEndGameEvent onPlayerEndGame = new PlayerEndGameEvent();

        public class PlayerEndGameEvent : SimpleEvent<Player> {}
        #endregion EVENTS

        #region SECTION GENERAL
        /// <summary>
        /// Started mods, holding at most one per ModType because AddMod skips types already
        /// present. They are ticked and updated in insertion order.
        /// </summary>
        private readonly List<IMod> mods = new List<IMod>();

        public class Values : ValuesBase {
            public bool[] playerStates;
            public float cooldown;
            public bool isActive;

            /// <summary>
            /// Makes a deep copy: the playerStates array is cloned element by element, so the two
            /// Values never share one array. A null array stays null.
            /// </summary>
            public void CopyFrom(Values values) {
                this.cooldown = values.cooldown;
                this.isActive = values.isActive;

                if (values.playerStates == null) {
                    this.playerStates = null;
                } else {
                    var length = values.playerStates.Length;
                    this.playerStates = new bool[length];
                    for (int i = 0; i < length; ++i) {
                        this.playerStates[i] = values.playerStates[i];
                    }
                }
            } // CopyFrom
        } // Values
        
        /// <summary>
        /// Resolves through Battle.current at call time rather than this module's battle field.
        /// isActive and playerStates both read and write through it.
        /// </summary>
        public Values values {
            get {
                return Battle.current.currentState.gameMod.values;
            }
        }
        
        public bool isActive {
            get {
                return this.values.isActive;
            }
            private set {
                this.values.isActive = value;
            }
        }

        private bool[] playerStates {
            get {
                return this.values.playerStates;
            }
            set {
                this.values.playerStates = value;
            }
        }

        public override ModuleGroup group => ModuleGroup.Gameplay;
        #endregion SECTION GENERAL

        #region SECTION OBJECT CREATION
        public Module(Battle battle, GameplayComponent root) : base(battle, root) { }
        #endregion SECTION OBJECT CREATION

        #region SECTION ADD MOD
        /// <summary>
        /// Rejects None and any type already started, so calling it again with the same type is
        /// harmless. The mod is started before it joins the list that AdvanceTick and Update walk.
        /// </summary>
        public void AddMod(ModType modType) {

            if (modType == ModType.None) {
                return;
            }

            if (this.mods.Any(x => x.modType == modType)) {
                return;
            }

            var mod = this.CreateMod(modType);
            mod.Start();
            this.mods.Add(mod);
        }
        #endregion SECTION ADD MOD

        /// <summary>
        /// Remote players and bots get their result at once. For the local human player the
        /// callback is only stored, replacing any earlier one, until HandleLocalPlayer runs it.
        /// </summary>
        private void HandlePlayer(Player player, Action<Player> callback) {
            if (player.isLocal == true && player.isBot == false) {
                this.localPlayerCallback = callback;
                this.localPlayer = player;
            } else {
                callback.Invoke(player);
            }
        }

        #region SECTION UNLOAD
        public override void OnUnload(Action callback) {
            this.onPlayerEndGame = null;
            this.localPlayerCallback = null;
            base.OnUnload(callback);
        }
        #endregion SECTION UNLOAD

        /// <summary>
        /// Applies the stored local result first and then raises onPlayerEndGame, so listeners see
        /// the local player after its Victory or Defeat has been applied. It does nothing if no
        /// local human was seen.
        /// </summary>
        private void HandleLocalPlayer() {
            if (this.localPlayer == null || this.localPlayerCallback == null) {
                return;
            }
            this.localPlayerCallback(this.localPlayer);
            this.onPlayerEndGame.Invoke(this.localPlayer);
        }

        #region SECTION CHECK WINNERS
        /// <summary>
        /// FFA check over non-neutral players. With two or more still alive the match continues.
        /// Otherwise the last alive one wins (index is its position in the players array) and the
        /// rest lose. With none alive, index stays -1 and every player loses. Example: flags alive,
        /// dead, dead give totalSum 1, so the first player wins.
        /// </summary>
        private void CheckWinnersFFA() {

            var totalSum = 0;
            var index = -1;
            var players = battle.players.players;
            for (int i = 0; i < players.Length; ++i) {

                var player = players[i];
                if (player == battle.players.neutral) {
                    continue;
                }

                if (this.playerStates[player.index] == true) {
                    index = i;
                    totalSum += 1;
                }
            }

            if (totalSum > 1) {
                return;
            }

            if (totalSum <= 1) {
                for (int i = 0; i < players.Length; ++i) {

                    var player = players[i];
                    if (player == battle.players.neutral) {
                        continue;
                    }
                    
                    if (i == index) {
                        this.HandlePlayer(player, (p) => p.Victory(false, false));
                    } else {
                        this.HandlePlayer(player, (p) => p.Defeat(Battle.Results.DefeatStatus.Lose));
                    }
                }
            }

            this.HandleLocalPlayer();
            // Clearing the flag stops AdvanceTick and any further winner checks for this match.
            this.isActive = false;
        }

        /// <summary>
        /// COOP check: a team counts once if any member is alive, thanks to the break after the
        /// first alive member. Example: team 0 has one alive and one dead member and team 1 has two
        /// dead members, giving totalSum 1 and winnerTeamId 0, so both team 0 members get Victory,
        /// the dead one included. Neutral is not skipped here.
        /// </summary>
        private void CheckWinnersCOOP() {

            var totalSum = 0;
            var winnerTeamId = -1;
            var teams = battle.players.teams;
            for (int i = 0; i < teams.Length; ++i) {
                var players = teams[i];
                foreach (var player in players) {
                    if (this.playerStates[player.index] == true) {
                        winnerTeamId = i;
                        totalSum += 1;
                        break;
                    }
                }
            }

            if (totalSum > 1) {
                return;
            }

            if (totalSum <= 1) {
                for (int i = 0; i < teams.Length; ++i) {
                    var team = teams[i];
                    foreach (var player in team) {
                        if (i == winnerTeamId) {
                            this.HandlePlayer(player, (p) => p.Victory(false, false));
                        } else {
                            this.HandlePlayer(player, (p) => p.Defeat(Battle.Results.DefeatStatus.Lose));
                        }
                    }
                }
            }

            this.HandleLocalPlayer();
            this.isActive = false;
        }

        /// <summary>
        /// Maps each of the four mod types to a new instance bound to this module and the battle.
        /// Any other value yields null.
        /// </summary>
        private IMod CreateMod(ModType modType) {

            switch(modType) {
                case ModType.Conquest: return new Conquest(this, battle);
                case ModType.Domination: return new Domination(this, battle);
                case ModType.KingOfTheHill: return new KingOfTheHill(this, battle);
                case ModType.TimeMod: return new TimeMod(this, battle);
            }

            return null;
        }
        #endregion SECTION CHECK WINNERS

        #region SECTION ADVANCE TICK
        /// <summary>
        /// While inactive (before OnLoadEnd or after the outcome is decided) nothing runs, not even
        /// the base tick. Winners are checked after every mod has advanced, so defeats caused by a
        /// mod in this tick are decided in the same tick.
        /// </summary>
        public override void AdvanceTick(float deltaTime) {
            
            if (this.isActive == false) {
                return;
            }

            base.AdvanceTick(deltaTime);

            for (int i = 0; i < this.mods.Count; ++i) {
                this.mods[i].AdvanceTick(deltaTime);
            }

            this.CheckWinners();

        }
        #endregion SECTION ADVANCE TICK

        #region SECTION UPDATE
        /// <summary>
        /// Unlike AdvanceTick, this runs regardless of isActive.
        /// </summary>
        public override void Update(float deltaTime) {
            base.Update(deltaTime);

            for (int i = 0; i < this.mods.Count; ++i) {
                this.mods[i].Update(deltaTime);
            }
        }
        #endregion SECTION UPDATE

        /// <summary>
        /// Only COOP and FFA modes decide winners here. In any other mode the checks are skipped
        /// and isActive stays true.
        /// </summary>
        private void CheckWinners() {
            var isCOOP = (Battle.current.parameters.common.mode == Mode.COOP);
            if (isCOOP == true) {
                this.CheckWinnersCOOP();
            } else {
                var isFFA = (Battle.current.parameters.common.mode == Mode.FFA);
                if (isFFA == true) {
                    this.CheckWinnersFFA();
                }
            }
        } // CheckWinners

        #region SECTION LOAD
        /// <summary>
        /// One alive flag is made per player slot, neutral included, and all start true. Conquest
        /// is always added. Each of the other three is masked out of winMode, giving that type when
        /// its bit is set and the zero value otherwise. Example: winMode of Domination and TimeMod
        /// adds Conquest, Domination and TimeMod.
        /// </summary>
        public override void OnLoadEnd() {
            base.OnLoadEnd();

            this.isActive = true;
            this.playerStates = new bool[battle.players.players.Length];
            for(var i = 0; i < this.playerStates.Length; ++i) {
                this.playerStates[i] = true;
            }
            var winMode = battle.parameters.common.winMode;

            this.AddMod(ModType.Conquest);

            var domination = winMode & ModType.Domination;
            this.AddMod(domination);
            var kingOfTheHill = winMode & ModType.KingOfTheHill;
            this.AddMod(kingOfTheHill);
            var timeMod = winMode & ModType.TimeMod;
            this.AddMod(timeMod);
        }
        #endregion SECTION LOAD

        #region CONTROL
        /// <summary>
        /// Passes ignoreRealGame as true, so the alive flag is restored even in real matches.
        /// </summary>
        public void ForceVictory(Player player) {
            this.Victory(player, true);
        }

        /// <summary>
        /// Applies the defeat directly, then SetDefeatForPlayer clears the flag and re-checks
        /// winners. In FFA mode player.Defeat is called again inside that method.
        /// </summary>
        public void ForceDefeat(Player player, Battle.Results.DefeatStatus reason) {
            player.Defeat(reason);

            this.SetDefeatForPlayer(player, reason);
        }

        /// <summary>
        /// Force-defeats every other player, skipping teammates in COOP mode. Each call re-checks
        /// winners, so the outcome can be decided partway through the loop.
        /// </summary>
        public void DefeatEnemies(Player player, Battle.Results.DefeatStatus reason) {
            foreach (var otherPlayer in battle.players.players) {
                if (otherPlayer == player) {
                    continue;
                }

                if (Battle.current.parameters.common.mode == Mode.COOP && player.team == otherPlayer.team) {
                    continue;
                }

                this.ForceDefeat(otherPlayer, reason);
            }
        }

        /// <summary>
        /// Only marks the player alive again and does not check winners. In a real match it is
        /// ignored unless forced.
        /// </summary>
        public void Victory(Player player, bool ignoreRealGame = false) {
            if (ignoreRealGame == false && battle.matchingParameters.real == true) {
                return;
            }
            this.playerStates[player.index] = true;
        }

        public void Defeat(Player player, Battle.Results.DefeatStatus reason) {

            // A player who is already defeated is ignored, so a repeated call does not run the
            // winner check twice.
            if (this.playerStates[player.index] == false) {
                return;
            }

            this.playerStates[player.index] = false;

            if (battle.parameters.common.isMultiplayer == false || player.isLocal == false) {
                this.SetDefeatForPlayer(player, reason);
            } else {
                this.SetDefeatForPlayer(player, reason);
            }

        } // Defeat

        /// <summary>
        /// Only players still alive are considered, and an empty set returns at once. In a
        /// single-player battle all of them are defeated together. In multiplayer, remote players
        /// and local players that fail some mod's TestPlayer are marked dead and defeated, while
        /// local players passing every test stay alive.
        /// </summary>
        public void Defeat(IEnumerable<Player> players) {
            
            var fixablePlayers = players.Where(x => this.playerStates[x.index] == true).ToArray();
            if (fixablePlayers.Any() == false) {
                return;
            }

            if (battle.parameters.common.isMultiplayer == false) {
                this.SetDefeatForPlayers(fixablePlayers);
            } else {
                var playersToDefeat = fixablePlayers.Where(x => x.isLocal == false || this.mods.Any(y => y.TestPlayer(x) == false) == true).ToArray();
                foreach (var playerToDefeat in playersToDefeat) {
                    playerToDefeat.dead = true;
                }
                this.SetDefeatForPlayers(playersToDefeat);
            }

        }
        
        /// <summary>
        /// The flags are cleared even when the match is already decided, but the check runs only
        /// while active. The local player's end-game event fires only in FFA mode and only if the
        /// match is still undecided after the check.
        /// </summary>
        public void SetDefeatForPlayers(IEnumerable<Player> players) {

            foreach (var player in players) {
                this.playerStates[player.index] = false;
            }

            if (this.isActive == false) {
                return;
            }

            this.CheckWinners();

            var localPlayer = players.FirstOrDefault(x => x == Battle.current.players.me);
            if (localPlayer != null && this.isActive == true && Battle.current.parameters.common.mode == Mode.FFA) {
                this.onPlayerEndGame.Invoke(localPlayer);
            }
        }

        public void SetDefeatForPlayer(Player player, Battle.Results.DefeatStatus reason) {
            
            this.playerStates[player.index] = false;

            // decidedNow is true only when this very call ended the match. In that case the winner
            // check has already gone through HandleLocalPlayer, so the end-game event is not
            // raised a second time for the local player.
            var wasActive = this.isActive;
            this.CheckWinners();
            var decidedNow = wasActive == true && this.isActive == false;

            if (Battle.current.parameters.common.mode == Mode.FFA) {
                player.Defeat(reason);

                if (decidedNow == false && player == Battle.current.players.me) {
                    this.onPlayerEndGame.Invoke(player);
                }
                
            }

        } // SetDefeatForPlayer
        #endregion CONTROL
    }

}
