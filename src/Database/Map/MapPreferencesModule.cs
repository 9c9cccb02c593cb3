/*
 * Stores a map's presentation and rule settings: loading images, preview and start and end movies,
 * AI algorithm, playable rect, allowed modes and mod types as bit masks, per-difficulty battle
 * flags, scenery objects and king-of-the-hill target scores. Queries test bits in the masks, and
 * Unload releases the loaded resources it references.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.Map
{
    public class MapPreferencesModule : MapModuleBase
    {
        public ResourceAuto[] customLoadingImagesResource;
        public ResourceAuto preview;

        public MovieInfo movieOnStart;
        public MovieInfo movieOnEnd;

        public Algorithm aiAlgorithm = Algorithm.Bishop;
        public Rect gameplayRect;
        
        [BitMaskAttribute(typeof(Mode))]
        public Mode modes = Mode.FFA;

        public MapType mapType;

        [BitMaskAttribute(typeof(ModType))]
        public ModType gameMode = ModType.Conquest;

        [BitMaskAttribute(typeof(BattleFlags))]
        public BattleFlags easyBattleFlags;
        [BitMaskAttribute(typeof(BattleFlags))]
        public BattleFlags normalBattleFlags;
        [BitMaskAttribute(typeof(BattleFlags))]
        public BattleFlags hardBattleFlags;
        [BitMaskAttribute(typeof(BattleFlags))]
        public BattleFlags expertBattleFlags;

        public ResourceMono frontObject;
        public ResourceMono backObject;

        public RaceInfo neutralRace;
        public Shadows.ShadowsInfo shadowsInfo;
        public ResourceAuto background;

        public bool tutorial;
        public bool multiplayer;

        public float kingOfTheHillFFAScore = 300f;
        public float kingOfTheHillCoopScore = 600f;

        /// <summary>
        /// Picks the flag set stored for that difficulty; any other value yields BattleFlags.None.
        /// </summary>
        public BattleFlags GetBattleFlags(AIComplexity complexity)
        {
            switch (complexity)
            {
                case AIComplexity.Easy: return this.easyBattleFlags;
                case AIComplexity.Normal: return this.normalBattleFlags;
                case AIComplexity.Hard: return this.hardBattleFlags;
                case AIComplexity.Expert: return this.expertBattleFlags;
            }

            return BattleFlags.None;
        }

        /// <summary>
        /// True when any bit of the argument is set in gameMode, so passing several types combined
        /// asks whether at least one of them is enabled.
        /// </summary>
        public bool HasModType(ModType modType)
        {
            return ((this.gameMode & modType) != 0);
        }

        /// <summary>
        /// The same any-bit test, made against modes.
        /// </summary>
        public bool HasMode(Mode mode)
        {
            return ((this.modes & mode) != 0);
        }

        /// <summary>
        /// Releases the movies when they are assigned, then every custom loading image and the
        /// front and back objects.
        /// </summary>
        public override void Unload()
        {
            if (this.movieOnStart != null) this.movieOnStart.Unload();
            if (this.movieOnEnd != null) this.movieOnEnd.Unload();

            for (int i = 0; i < this.customLoadingImagesResource.Length; ++i)
            {
                this.customLoadingImagesResource[i].Unload();
            }

            this.frontObject.Unload();
            this.backObject.Unload();
        }
    }
}
