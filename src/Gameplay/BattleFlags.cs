using System;

namespace BRINOLIO.Gameplay
{
    /// <summary>
    /// Per-battle switches a map sets for each bot difficulty (single player only): what the HUD
    /// shows and which actions the player is denied.
    /// </summary>
    [Flags]
    public enum BattleFlags
    {
        None = 0x0,

        NoHeroes = 0x1,
        NoSkills = 0x2,
        NoMorale = 0x4,
        NoUpgrade = 0x8,
        NoSmithies = 0x10,
        NoConvertToHouse = 0x20,
        NoConvertToTower = 0x40,
        NoConvertToSmithy = 0x80,
        NoPercentChooser = 0x100,
        IgnoreDefaultPercent = 0x200,
        DefaultHouseNotSelected = 0x400,

        ShowAllClouds = 0x800,
        ShowMyHero = 0x1000,
        ShowMySkills = 0x2000,
        ShowSos = 0x4000,
        ShowUpgradeArrows = 0x8000,
    }
}
