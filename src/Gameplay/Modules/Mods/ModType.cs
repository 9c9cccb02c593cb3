using System;

namespace BRINOLIO.Gameplay.Modules.Mods {

	/// <summary>
	/// Win conditions of a battle, one bit each, so a map or a request can allow several; Any is
	/// every one of them. TowerDestroy is the plain battle that every battle has anyway.
	/// </summary>
	[Flags]
	public enum ModType : byte {
		None = 0x0,
		TowerDestroy = 0x1,
		Conquest = 0x2,
		Domination = 0x4,
		KingOfTheHill = 0x8,
		TimeMod = 0x10,
		Any = TowerDestroy | Conquest | Domination | KingOfTheHill | TimeMod,
	}
}
