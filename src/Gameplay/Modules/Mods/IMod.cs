namespace BRINOLIO.Gameplay.Modules.Mods {

	/// <summary>
	/// One win condition running in a battle: started once, advanced every tick, and asked whether
	/// a player may still be counted as not defeated.
	/// </summary>
	public interface IMod {

		ModType modType { get; }

		void Start();

		void AdvanceTick(float deltaTime);

		void Update(float deltaTime);

		bool TestPlayer(Player player);

	}
}
