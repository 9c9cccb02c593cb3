using System.Collections.Generic;

namespace BRINOLIO.Gameplay.Modules.Mods {

	/// <summary>
	/// What a win condition may do to the battle: read the shared mod values and defeat players.
	/// </summary>
	public interface IGameplayControl {

		Module.Values values { get; }

		void Defeat(Player player, Battle.Results.DefeatStatus reason);

		void Defeat(IEnumerable<Player> players);

	}
}
