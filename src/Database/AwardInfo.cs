/*
 * Describes one award's unlock payload. Each reward kind sits in its own section with an enabled
 * flag, and the Has... queries answer true only when that section is enabled and covers the
 * requested mod, menu tab or map.
 */
namespace BRINOLIO.Database {
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Managers;

public class AwardInfo : DatabaseServerItemInfo<AwardInfo> {

    /// <summary>
    /// Shared gate for every reward section; when enabled is false, the queries below ignore the
    /// section's other fields.
    /// </summary>
    public class Base {

        public bool enabled;

    }

    [System.Serializable]
    public class Maps : Base {

        public MapBaseInfo[] list;

    }

    [System.Serializable]
    public class Mods : Base {

        [BitMaskAttribute(typeof(BRINOLIO.Gameplay.Modules.Mods.ModType))]
        public Gameplay.Modules.Mods.ModType mods;

    }

    public enum PlayersCount : byte {

        None,
        Players2,
        Players3,
        Players4,

    }

    [System.Serializable]
    public class Players : Base {

        public PlayersCount players;

    }

    [System.Serializable]
    public class MenuTabs : Base {

        [BitMaskAttribute(typeof(AwardsMenuLock))]
        public AwardsMenuLock unlocks;

    }

    [System.Serializable]
    public class Resources : Base {

        public GDInt gems;

    }

    public bool showPopup;
    
    [Header("Award Info")]
    public Maps maps;
    public Mods mods;
    public MenuTabs menuTabs;
    public Players players;
    public Resources resources;

    /// <summary>
    /// True if any bit of modType is set in mods, so for a multi-flag modType one matching flag is
    /// enough; e.g. mods A|B queried with A|C gives true.
    /// </summary>
    public bool HasModUnlocked(Gameplay.Modules.Mods.ModType modType) {

        return this.mods.enabled == true && (this.mods.mods & modType) != 0;

    }
    
    public bool HasMenuUnlocked(AwardsMenuLock lockedItem) {

        return this.menuTabs.enabled == true && (this.menuTabs.unlocks & lockedItem) != 0;
        
    }

    public bool HasMapUnlocked(MapBaseInfo mapInfo) {
        
        // Uses default equality over the list, so the same MapBaseInfo object must appear in it.
        return this.maps.enabled == true && System.Linq.Enumerable.Contains(this.maps.list, mapInfo);
        
    }
    
}
}
