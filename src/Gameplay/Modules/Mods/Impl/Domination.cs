/*
 * Defeats players by who holds the domination points, but only once every domination point has
 * finished its timer and none is neutral. In FFA, each living player who owns no domination point
 * is defeated. In COOP, every team except the one owning all the points is defeated.
 * playersToDefeat keeps the last outcome, so TestPlayer is true only for players that were checked
 * and not marked to lose.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database.Map;

namespace BRINOLIO.Gameplay.Modules.Mods.Impl
{
	public class Domination : ModBase {

		private readonly Dictionary<Player, bool> playersToDefeat = new Dictionary<Player, bool>();
		
		public Domination(IGameplayControl gameplayControl, Battle battle) : base(gameplayControl,battle) {

		}

		public override ModType modType {
			get {
				return ModType.Domination;
			}
		}

		public override void AdvanceTick(float deltaTime) {

			base.AdvanceTick(deltaTime);

			Mode mode = battle.parameters.common.mode;
			switch( mode) {
			case Mode.FFA: CheckFFAMode(); break;
			case Mode.COOP: CheckCOOPMode(); break;
			}

		}

		public override bool TestPlayer(Player player) {
			bool lose = false;
			return playersToDefeat.TryGetValue(player, out lose) && !lose;
		}
		
		void CheckFFAMode() {
			
			List<BRINOLIO.Gameplay.Modules.Gameplay.PointInfo> points = battle.gameplay.points;
			Player player_neutral = battle.players.neutral;
			Player[] players = battle.players.players;
			Dictionary<Player, bool> toDefeat = new Dictionary<Player, bool>();
			for( int i = 0; i < players.Length; i++) {
				// Flags are reset before the scan, so an early return leaves every player marked
				// as not losing.
				playersToDefeat[players[i]] = false;
				toDefeat[players[i]] = true;
			}

			for( int i = 0; i < points.Count; i++) {
				PointInfo point = points[i];
				if( !point.isDominationPoint)
					continue;

				// A running timer or a neutral point ends the check for this tick.
				if( point.baseModule.values.dominationTimer > 0f) 
					return;

				Player owner = point.GetOwner();

				if( owner == player_neutral)
					return;
				
				toDefeat[owner] = false;
			}

			for( int i = 0; i < players.Length; i++) {
				Player player = players[i];
				// Example: with two domination points held by A and B, player C owns neither and
				// is defeated, while A and B stay.
				playersToDefeat[player] = toDefeat[player];
				if( player.dead) 
					continue;
				if( playersToDefeat[player])
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
			}

		}

		void CheckCOOPMode() {

			List<BRINOLIO.Gameplay.Modules.Gameplay.PointInfo> points = battle.gameplay.points;
			Player player_neutral = battle.players.neutral;
			Player[][] teams = battle.players.teams;
			int winnerTeam = -1;
			{
				Player[] players = battle.players.players;
				for( int i = 0; i < players.Length; i++) 
					playersToDefeat[players[i]] = false;
			}

			for( int i = 0; i < points.Count; i++) {
				PointInfo point = points[i];
				if( !point.isDominationPoint)
					continue;

				if( point.baseModule.values.dominationTimer > 0f) 
					return;

				Player owner = point.GetOwner();

				if( owner == player_neutral)
					return;

				for( int j = 0; j < teams.Length; j++) {
					Player[] team = teams[j];
					for( int k = 0; k < team.Length; k++) {
						if( owner == team[k]) {
							if( winnerTeam == -1) {
								winnerTeam = j;
								// The break leaves only the inner loop; the outer loop keeps
								// scanning the remaining teams.
								break;
							}
							// Points held by two different teams mean there is no winner yet.
							if( winnerTeam != j) 
								return;
						}
					}
				}
			}

			// With no domination points, winnerTeam stays at -1 and nobody is defeated.
			if( winnerTeam < 0)
				return;
			for( int i = 0; i < teams.Length; i++) {
				if(i == winnerTeam) continue;
				foreach( Player player in teams[i]) {
					playersToDefeat[player] = true;
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
				}
			}

		}

	}
}
