/*
 * Holds bot opening variants for a map and picks one for a given AI complexity, player color and
 * game mode. GetDebutBy keeps the variants that pass Complexity.IsValid and returns the debut of
 * one chosen at random. It returns null when the array is null or empty, or when no variant
 * matches.
 */
using System.Linq;
using BRINOLIO.Database.AI;
using UnityEngine;

namespace BRINOLIO.Database.Map
{
    
    public class MapBotModule : MapModuleBase
    {
        public Complexity[] variants;
        public TriggerInfo triggerInfo;

        [System.Serializable]
        public class Complexity
        {
            public BRINOLIO.Managers.AIComplexity complexity;
            public RaceInfo.PlayerColor color;
            [BitMask(typeof(Gameplay.Modules.Mods.ModType))]
            public Gameplay.Modules.Mods.ModType modType = Gameplay.Modules.Mods.ModType.Conquest;
            public MapBotModuleDebutInfo debut;

            public bool IsValid(BRINOLIO.Managers.AIComplexity complexity, RaceInfo.PlayerColor color, BRINOLIO.Gameplay.Modules.Mods.ModType modType)
            {
                // modType is a bitmask, so a variant matches when it shares any flag with the
                // requested mode; complexity and color must be exactly equal.
                return this.complexity == complexity && this.color == color && (this.modType & modType) != 0;
            }
        }

        public MapBotModuleDebutInfo GetDebutBy(BRINOLIO.Managers.AIComplexity complexity, RaceInfo.PlayerColor color, BRINOLIO.Gameplay.Modules.Mods.ModType modType)
        {
            if (variants == null || variants.Length == 0) return null;
            var arr = this.variants.Where(x => (x.IsValid(complexity, color, modType) == true)).ToArray();
            if (arr.Length == 0) return null;
            // The int overload of Random.Range excludes its upper bound, so each matching variant
            // is equally likely; a match with no debut set yields null.
            var info = arr[Random.Range(0, arr.Length)];
            return info.debut;
        }

    }

    
}
