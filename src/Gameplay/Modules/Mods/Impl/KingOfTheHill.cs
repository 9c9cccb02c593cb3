/*
 * Sets each player's starting king-of-the-hill score from the map preference for the mode, then
 * checks each tick for scores at or below zero. In FFA, the player with the lowest such score is
 * kept and every other player is defeated. In COOP, the first team with such a player is kept and
 * all other teams are defeated. playersToDefeat lets TestPlayer report players that were checked
 * and not marked to lose.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database.Map;

namespace BRINOLIO.Gameplay.Modules.Mods.Impl {

	public class KingOfTheHill : ModBase {

		private readonly Dictionary<Player, bool> playersToDefeat = new Dictionary<Player, bool>();
		
		public KingOfTheHill(IGameplayControl gameplayControl, Battle battle) : base(gameplayControl, battle) {

			this.SetStartScore();

		}

		public override ModType modType {
			get {
				return ModType.KingOfTheHill;
			}
		}

		/// <summary>
		/// Modes other than FFA and COOP leave the scores unchanged.
		/// </summary>
		private void SetStartScore() {
			Player[] players = this.battle.players.players;
			Mode mode = this.battle.parameters.common.mode;
			switch( mode) {
			case Mode.FFA: {
				float score = battle.map.preferences.kingOfTheHillFFAScore;
				for( int i = 0; i < players.Length; i++) 
					players[i].kingOfTheHillScore = score;
				break;
			}
			case Mode.COOP: {
				float score = battle.map.preferences.kingOfTheHillCoopScore;
				for( int i = 0; i < players.Length; i++) 
					players[i].kingOfTheHillScore = score;
				break;
			}
			}

		}

		public override void AdvanceTick(float deltaTime) {

			base.AdvanceTick(deltaTime);

			Mode mode = battle.parameters.common.mode;
			switch( mode) {
			case Mode.FFA: CheckFFAMode(); break;
			case Mode.COOP: CheckCoopMode(); break;
			}

		}

		public override bool TestPlayer(Player player) {
			bool lose = false;
			return playersToDefeat.TryGetValue(player, out lose) && !lose;
		}
		
		void CheckFFAMode() {
			Player[] players = battle.players.players;
			Player playerToDefeat = null;

			for( int i = 0; i < players.Length; i++) {
				Player player = players[i];
				playersToDefeat[player] = false;

				// Players with a positive score are not candidates.
				if( player.kingOfTheHillScore > 0f)
					continue;

				// Example: scores of 5, -1 and 0 pick the player at -1, and the other two are
				// defeated.
				if( playerToDefeat == null || playerToDefeat.kingOfTheHillScore > player.kingOfTheHillScore)
					playerToDefeat = player;
			}

			if( playerToDefeat == null)
				return;


			for( int i = 0; i < players.Length; i++) {
				Player player = players[i];
				if( player != playerToDefeat) {
					playersToDefeat[player] = true;
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
				}
			}
		}

		void CheckCoopMode() {

			Player[][] teams = this.battle.players.teams;

			int teamToDefeat = -1;
			for( int i = 0; i < teams.Length; i++) {
				Player[] team = teams[i];
				foreach( Player player in team) {
					if( player.kingOfTheHillScore <= 0f) {
						// The break leaves only the inner loop; the check after it stops the outer
						// scan at the first such team.
						teamToDefeat = i;
						break;
					}
				}
				if( teamToDefeat >= 0)
					break;
			}

			if( teamToDefeat < 0)
				return;

			
			for( int i = 0; i < teams.Length; i++) {
				if(i == teamToDefeat) continue; 
				foreach( Player player in teams[i]) {
					playersToDefeat[player] = true;
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
				}
			}
		}

	}
}
