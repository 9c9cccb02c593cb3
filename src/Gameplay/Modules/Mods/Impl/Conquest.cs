/*
 * Defeats players who have run out of units, checked every tick but skipped while any unit is
 * outside the map. In FFA each living player with no units loses. In COOP a team loses once none
 * of its members has units and at least one member's player state is set.
 */
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database.Map;

namespace BRINOLIO.Gameplay.Modules.Mods.Impl
{
	public class Conquest : ModBase{
		public Conquest(IGameplayControl gameplayControl, Battle battle) : base(gameplayControl, battle) {

		}

		public override ModType modType {
			get {
				return ModType.Conquest;
			}
		}

		public override void AdvanceTick(float deltaTime) {

			base.AdvanceTick(deltaTime);

			if( battle.environment.hasOutmapUnits)
				return;

			Mode mode = battle.parameters.common.mode;
			switch( mode) {
			case Mode.FFA: CheckFFAMode(); break;
			case Mode.COOP: CheckCoopMode(); break;
			}
		}

		void CheckFFAMode() {
			foreach( Player player in battle.players.players) {
				// Players already dead are skipped.
				if( !player.dead && !player.hasAnyUnits) {
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
				}
			}
		}

		void CheckCoopMode() {

			Player[][] teams = battle.players.teams;
			int defeatedTeam = -1;
			for( int i = 0; i < teams.Length; i++) {
				Player[] team = teams[i];
				// An empty team never counts as destroyed.
				bool isTeamDestroyed = team.Length > 0;
				for( int j = 0; j < team.Length; j++) {
					Player player = team[j];
					if( TestPlayer( player)) {
						isTeamDestroyed = false;
						break;
					}
				}
				// When several teams qualify, the last one overwrites the earlier ones, so at most
				// one team is defeated per tick.
				if( isTeamDestroyed && System.Array.Exists( team, p => gameplayControl.values.playerStates[p.index])) {
					defeatedTeam = i;
				}
			}

			if( defeatedTeam < 0)
				return;


			for( int i = 0; i < teams.Length; i++) {
				if(i != defeatedTeam) continue;
				foreach( Player player in teams[i]) {
					gameplayControl.Defeat( player, Battle.Results.DefeatStatus.Lose);
				}
			}

		}

		public override bool TestPlayer(Player player) {
			return player.hasAnyUnits;
		}
		
	}
}
