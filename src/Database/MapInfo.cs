/*
 * Defines a map's database record: a serializable Data tree of preferences, routes, points,
 * players, obstacles, zones and other placement data, plus helpers that pick values by AI
 * complexity. A MapInfo can sit over another MapInfo through overrideMap. In that case GetPoints
 * merges the base map's points with local ones matched by position, and GetPlayers returns the
 * base map's players. The point editing methods take indices into the merged list from GetPoints;
 * with an override they change only local entries and refuse edits that would touch the base map.
 * Spline routes store tower coverage trimmed and rebuild it as 11-element arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using static BRINOLIO.Gameplay.Modules.EffectsModule;
using BRINOLIO.Gameplay.Modules.Mods;
using static BRINOLIO.Gameplay.Modules.Routes.Spline;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using BRINOLIO.UI.GameplayTutorial;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Audio;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Extensions;

using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database.Map;
using BRINOLIO.Database.Shadows;

namespace BRINOLIO.Database {

    using BRINOLIO.Database.AI;
    using BRINOLIO.Database.EnergySkills;

    public class MapInfo : DatabaseItem<MapInfo> {

        /// <summary>
        /// Bit flags: FFA is 1, COOP is 2 and Any is their union 3, so a map with either mode
        /// matches Any in HasMode.
        /// </summary>
        [Flags]
        public enum Mode : byte {

            FFA = 0x1,
            COOP = 0x2,
            Any = FFA | COOP

        }

        /// <summary>
        /// Plain values rather than flags: None is 0 and the teams run from 1 through 4.
        /// </summary>
        public enum Team : byte {

            None = 0x0,
            Team1 = 0x1,
            Team2 = 0x2,
            Team3 = 0x3,
            Team4 = 0x4

        }

        /// <summary>
        /// Auto is 0, so an unset uiCorner field reads as Auto.
        /// </summary>
        public enum UICorner : byte {

            Auto = 0x0,
            LeftTop = 0x1,
            LeftBottom = 0x2,
            RightTop = 0x3,
            RightBottom = 0x4

        }

        public enum ZoneType : byte {

            None = 0x0,
            BlindZone = 0x1

        }

        [Serializable]
        public class Data {

            /// <summary>
            /// Keeps two separate collections: the serialized windows array, and a runtime list
            /// filled by AddWindow and emptied by Reset. IsValid checks only the serialized array.
            /// </summary>
            [Serializable]
            public class Tutorial {

                public TutorialScreenBase[] windows;

                private readonly List<TutorialScreenBase> currentWindows = new List<TutorialScreenBase>();

                public void AddWindow(TutorialScreenBase screen) {

                    this.currentWindows.Add(screen);

                }

                public void Reset() {

                    this.currentWindows.Clear();

                }

                /// <summary>
                /// Returns a copy, so later AddWindow or Reset calls do not change an array already
                /// handed out.
                /// </summary>
                public TutorialScreenBase[] GetWindows() {

                    return this.currentWindows.ToArray();

                }

                public Boolean IsValid() {

                    return (this.windows != null && this.windows.Length > 0);

                }

            }

            [Serializable]
            public class BotInfo {

                public TriggerInfo triggerInfo;

            }

            [Serializable]
            public class Preferences {

                public ResourceAuto[] customLoadingImagesResource;
                public ResourceAuto preview;

                [BitMask(typeof(BattleFlags))]
                public BattleFlags battleFlags;
                [BitMask(typeof(BattleFlags))]
                public BattleFlags easyBattleFlags;
                [BitMask(typeof(BattleFlags))]
                public BattleFlags normalBattleFlags;
                [BitMask(typeof(BattleFlags))]
                public BattleFlags hardBattleFlags;
                [BitMask(typeof(BattleFlags))]
                public BattleFlags expertBattleFlags;

                public Gameplay.Modules.AI.Algorithm aiAlgorithm = Gameplay.Modules.AI.Algorithm.Bishop;

                public MapMisc frontObject;
                public MapMisc backObject;

                public RaceInfo neutralRace;

                public ShadowsInfo shadowsInfo;

                [BitMask(typeof(Mode))]
                public Mode modes = Mode.FFA;
                [BitMask(typeof(ModType))]
                public ModType gameMode = ModType.Conquest;

                public Sprite background;
                public Boolean multiplayer;

                /// <summary>
                /// Default King of the Hill scores are 300 for FFA and 600 for coop when no saved
                /// value replaces them.
                /// </summary>
                public Single kingOfTheHillFFAScore = 300f;

                public Single kingOfTheHillCoopScore = 600f;

                /// <summary>
                /// Picks the flag set for one difficulty. Any complexity value not listed in the
                /// switch falls back to the general battleFlags field.
                /// </summary>
                public BattleFlags GetBattleFlags(AIComplexity complexity) {

                    switch (complexity) {

                        case AIComplexity.Easy: return this.easyBattleFlags;
                        case AIComplexity.Normal: return this.normalBattleFlags;
                        case AIComplexity.Hard: return this.hardBattleFlags;
                        case AIComplexity.Expert: return this.expertBattleFlags;
                        default: return battleFlags;

                    }

                }

                /// <summary>
                /// True when modes and the argument share at least one bit. With modes = FFA (1),
                /// HasMode(COOP) gives 1 &amp; 2 = 0, which is false, while HasMode(Any) gives 1
                /// &amp; 3 = 1, which is true. A Mode of value 0 always gives false.
                /// </summary>
                public Boolean HasMode(Mode mode) {

                    return !((Byte)((Byte)this.modes & (Byte)mode) == 0);

                }

            }

            [Serializable]
            public class Audio {

                [AudioPopup(ClipType.Music)]
                public int id;

            }

            [Serializable]
            public class ObstacleInfo {

                [Serializable]
                public class Data {

                    public Vector2 position;
                    public Single angle;

                }

                public Obstacle prefab;
                public Data data;

            }

            [Serializable]
            public class SpecialInfo {

                [Serializable]
                public class Data {

                    public Vector2 position;

                    public Special.Type type;

                    public Single waitFirstStart;
                    public Single everySeconds;
                    public Single radius;
                    public Single effectTime;
                    public Single effectValue;

                }

                public Special prefab;
                public Data data;

            }

            [Serializable]
            public class GrassPointInfo {

                [Serializable]
                public class Data {

                    public Int32 maxCount;

                    public FormType form;
                    public Vector2 position;
                    public Vector2 size;

                    public Single pSize;
                    public Single pColorVariation;
                    public Single pSizeVariation;

                }

                public int index;
                public Data data;

            }

			[Serializable]
			public class PointInfo {

                [Serializable]
                public class Data {

                    public BRINOLIO.Database.PlayerInfo startOwner;
                    public Gameplay.Modules.Gameplay.PointInfo.Type startType;
                    public int startLevel;

                    public Vector2 position;

                    public SkillData autostartSkill;

                    public int botPriority;

                    /// <summary>
                    /// A point made in code starts with bottomIndex -1 and a white bottomColor.
                    /// </summary>
                    public int bottomIndex = -1;
                    public Color bottomColor = Color.white;

                    public Boolean isDominationPoint;

                    public Boolean isKingOfTheHillPoint;

                }

                public Data data;

            }

			[Serializable]
            public class DestructibleObjectInfo {
                
                [Serializable]
                public class Data {

                    [Serializable]
                    public class PointsGroup {

                        public Int32[] indices;

                    }

                    public Vector2 position;

                    public Int32 hp;
                    public Single radius;

                    public Gameplay.Modules.DestructibleObjects.DestructibleObjectInfo.Type objectType;

                    public Boolean ignoreTowersDamage;

                    public Single destroyDuration;

                    public MapDestructibleObjectsModule.WayPair[] closedRoutes;
                    public PointsGroup[] destructIfCatched;

                }

                public Data data;

            }

			[Serializable]
            public class ZoneInfo {

                /// <summary>
                /// New zones default to BlindZone with a slowdownValue of 1.
                /// </summary>
                public ZoneType zoneType = ZoneType.BlindZone;

                public Vector2[] points;
                public Single slowdownValue = 1f;

			}

            [Serializable]
            public class TimeMod {

                public Single easyModeCooldown = 300f;
                public Single normalModeCooldown = 240f;
                public Single hardModeCooldown = 180f;
                public Single expertModeCooldown = 90f;
                public Single multiplayerModeCooldown = 300f;

                /// <summary>
                /// The multiplayer flag takes precedence over complexity: GetCooldown(Expert, true)
                /// returns multiplayerModeCooldown (300 by default), not 90. Without multiplayer,
                /// any unlisted complexity falls back to the easy cooldown.
                /// </summary>
                public Single GetCooldown(AIComplexity complexity, Boolean multiplayer) {

                    if (multiplayer) return this.multiplayerModeCooldown;

                    switch (complexity) {

                        case AIComplexity.Easy: return this.easyModeCooldown;
                        case AIComplexity.Normal: return this.normalModeCooldown;
                        case AIComplexity.Hard: return this.hardModeCooldown;
                        case AIComplexity.Expert: return this.expertModeCooldown;
                        default: return this.easyModeCooldown;

                    }

                }

            }

            /// <summary>
            /// A route between two points identified by pointFromId and pointToId, with its spline
            /// points and per-tower coverage. SetTowersCoverage and GetTowersCoverage convert
            /// coverage to and from a compact stored form.
            /// </summary>
            [Serializable]
            public class SplineRouteInfo {

                [Serializable]
                public class SplinePointInfo {

                    public Vector2 position;
                    public Offset offset;

                    public ZoneType zoneFlags;
                    public Single slowdownCoefficient;

                }

                [Serializable]
                public class CoverageByTower {

                    public Int32 pointIndex;

                    /// <summary>
                    /// Holds the coverage array with its leading zero or negative entries trimmed
                    /// off, or null when no entry was positive.
                    /// </summary>
                    public Single[] distances;

                }

                public Int32 pointFromId;
                public Int32 pointToId;
                public Boolean isDone;

                public List<SplinePointInfo> points = new List<SplinePointInfo>();

                public List<CoverageByTower> towersCoverage = new List<CoverageByTower>();

                /// <summary>
                /// Replaces any existing coverage rather than merging with it. For each tower key,
                /// the leading entries that are zero or negative are dropped and the rest are
                /// copied from the first positive value onward. Example: {3: [0, 0, 5, 0, 2]} is
                /// stored as pointIndex 3 with distances [5, 0, 2], and the later zero is kept.
                /// </summary>
                public void SetTowersCoverage(Dictionary<Int32, Single[]> coverage) {

                    this.towersCoverage = new List<CoverageByTower>();

                    foreach (var item in coverage) {

                        var towerCover = new CoverageByTower();
                        towerCover.pointIndex = item.Key;

                        // The value -1 means no positive entry has been found yet.
                        var localIndex = -1;
                        for (var i = 0; i < item.Value.Length; ++i) {

                            if (item.Value[i] <= 0) continue;

                            localIndex = i;
                            break;

                        }

                        // An empty array, or one with no positive entry, stores null distances but
                        // still adds the tower entry so its key is kept.
                        if (localIndex == -1) {

                            towerCover.distances = null;
                            this.towersCoverage.Add(towerCover);
                            continue;

                        }

                        towerCover.distances = new Single[item.Value.Length - localIndex];
                        Array.Copy(item.Value, localIndex, towerCover.distances, 0, item.Value.Length - localIndex);

                        this.towersCoverage.Add(towerCover);

                    }

                }

                /// <summary>
                /// Rebuilds a fixed 11-element array per tower, with the stored distances
                /// right-aligned and zeros in front. Stored [5, 0, 2] comes back as eight zeros
                /// followed by 5, 0, 2. For an 11-element input to SetTowersCoverage this restores
                /// the original, except that leading negative values come back as zeros.
                /// </summary>
                public Dictionary<Int32, Single[]> GetTowersCoverage() {

                    var temp = new Dictionary<Int32, Single[]>();

                    for (var i = 0; i < this.towersCoverage.Count; ++i) {

                        var item = this.towersCoverage[i];

                        var array = new Single[11];
                        // Null or empty distances leave the array as all zeros.
                        if (item.distances != null && item.distances.Length > 0) {

                            Array.Copy(item.distances, 0, array, 11 - item.distances.Length, item.distances.Length);

                        }

                        // Because this assigns by indexer, a later entry with the same pointIndex
                        // replaces an earlier one.
                        temp[item.pointIndex] = array;

                    }

                    return temp;

                }

			}

            [Serializable]
            public class PlayerInfo {

                public BRINOLIO.Database.PlayerInfo player;

                // Team info
                public MapInfo.Team team;
                public Boolean botOnly;

                // Race info
                public RaceInfo race;
                public HeroInfo hero;

                // Ui info
                public UICorner uiCorner;

                // AI info
                [Header("AI")]
                public MapPlayersModule.PlayerComplexityInfo easyComplexityInfo;
                /// <summary>
                /// One complexity setting per difficulty level, Easy through Expert.
                /// </summary>
                public MapPlayersModule.PlayerComplexityInfo normalComplexityInfo;
                public MapPlayersModule.PlayerComplexityInfo hardComplexityInfo;
                public MapPlayersModule.PlayerComplexityInfo expertComplexityInfo;

			}

            [Serializable]
            public class CampaignInfo {

                public HeroInfo[] allHeroes;

                public HeroInfo[] availableHeroes;

            }

            public Int32 id;
            public LocalizationKey title;

            public Int32 gameVersion = 1;

            public Tutorial tutorial;

            public CampaignInfo campaign;

            public BotInfo bot;

            /// <summary>
            /// Every collection starts non-null, so a newly constructed Data can be filled without
            /// null checks.
            /// </summary>
            public Audio audio = new Audio();
			public Preferences preferences = new Preferences();
            public List<SplineRouteInfo> routes = new List<SplineRouteInfo>();
            public List<ObstacleInfo> obstacles = new List<ObstacleInfo>();
            public List<PointInfo> points = new List<PointInfo>();
            public List<DestructibleObjectInfo> destructibleObjects = new List<DestructibleObjectInfo>();
            public List<GrassPointInfo> grassPoints = new List<GrassPointInfo>();
            public List<SpecialInfo> specials = new List<SpecialInfo>();
            public List<PlayerInfo> players = new List<PlayerInfo>();
            public List<ZoneInfo> zones = new List<ZoneInfo>();
            public TimeMod timeMod = new TimeMod();

            [Header("Editor")]
            public int erodeIterations = 10;
            public int nodeSize = 5;

            /// <summary>
            /// Replaces audio, preferences and the seven lists from routes through players with new
            /// empty instances, dropping their earlier content. Zones, timeMod, tutorial, campaign,
            /// bot and scalar fields such as id keep their values.
            /// </summary>
            public void Init() {

                this.audio = new Audio();
                this.preferences = new Preferences();
                this.routes = new List<SplineRouteInfo>();
                this.obstacles = new List<ObstacleInfo>();
                this.points = new List<PointInfo>();
                this.destructibleObjects = new List<DestructibleObjectInfo>();
                this.grassPoints = new List<GrassPointInfo>();
                this.specials = new List<SpecialInfo>();
                this.players = new List<PlayerInfo>();

            }

            /// <summary>
            /// Returns the first player whose database player has the given color, or null when
            /// there is none. With duplicate colors, the earliest in the list wins. Reads only the
            /// local players list.
            /// </summary>
            public PlayerInfo GetPlayerByColor(RaceInfo.PlayerColor color) {

                return this.players.FirstOrDefault(p => p.player.color == color);

            }

        }

        /// <summary>
        /// When set, this map acts as a layer over overrideMap: points are resolved against it by
        /// position, and players are taken from it entirely.
        /// </summary>
        public MapInfo overrideMap;
        public Data data = new Data();

        public MapInfo() : base() {}

        /// <summary>
        /// Clears only the local data; the overrideMap reference stays in place.
        /// </summary>
        public void Init() {

            this.data.Init();

        }

        /// <summary>
        /// Appends to the local list whether or not overrideMap is set. With an override, the new
        /// point appears in GetPoints only if its position equals one of the base map's points,
        /// since only those positions are looked up.
        /// </summary>
        public void AddPoint(MapInfo.Data.PointInfo pointInfo) {

            this.data.points.Add(pointInfo);

        }

        /// <summary>
        /// The index addresses the list returned by GetPoints. With an overrideMap, only a local
        /// point at that base point's position can move; the first match is changed and true is
        /// returned. If the point exists only in the base map, a warning is logged, false is
        /// returned and the base map is left unchanged. Without an override, the local list is
        /// edited directly, and an out-of-range index throws.
        /// </summary>
        public Boolean SetPointPosition(Int32 index, Vector2 position) {

            if (this.overrideMap != null) {

                var originalPoint = this.GetPoints()[index];
                // Points carry no id here, so position equality is the key that links a local
                // entry to its base counterpart.
                var hasCommonPoint = this.data.points.Any(x => x.data.position == originalPoint.data.position);
                if (hasCommonPoint == true) {

                    this.data.points.First(x => x.data.position == originalPoint.data.position).data.position = position;

                } else {

                    Debug.LogWarning("Can't move point to avoid data loss");
                    return false;

                }

            } else {

                this.data.points[index].data.position = position;

            }

            return true;

        }

        /// <summary>
        /// With an overrideMap, removes every local point at the base point's position, so
        /// GetPoints afterwards shows the base map's own point there again; the base map's point is
        /// never removed. When there is no local entry to remove, logs a warning and returns false.
        /// </summary>
        public Boolean RemovePointAt(Int32 index) {

            if (this.overrideMap != null) {

                var originalPoint = this.GetPoints()[index];
                var hasCommonPoint = this.data.points.Any(x => x.data.position == originalPoint.data.position);
                if (hasCommonPoint == true) {

                    this.data.points.RemoveAll(x => x.data.position == originalPoint.data.position);

                } else {

                    Debug.LogWarning("Can't remove point to avoid data loss");
                    return false;
                }

            } else {

                this.data.points.RemoveAt(index);

            }

            return true;

        }

        /// <summary>
        /// Without an override, returns the live local list, so changing it changes this map's
        /// data. With an override, builds a new list in the base map's order, resolved recursively
        /// through the base map's own override, and swaps in the first local point with the same
        /// position. Local points that match no base position are left out. Example: base points at
        /// (0,0) and (5,5) plus one local point at (5,5) give [base (0,0), local (5,5)].
        /// </summary>
        public List<MapInfo.Data.PointInfo> GetPoints() {

            if (this.overrideMap != null) {

                var originalPoints = new List<MapInfo.Data.PointInfo>();
                originalPoints = this.overrideMap.GetPoints();

                var retPoints = new List<MapInfo.Data.PointInfo>();

                for (var i = 0; i < originalPoints.Count; ++i) {

                    var item = originalPoints[i];

                    var editedValue = this.data.points.FirstOrDefault(x => x.data.position == item.data.position);
                    if (editedValue != null) {

                        retPoints.Add(editedValue);

                    } else {

                        retPoints.Add(item);

                    }

                }

                return retPoints;

            }

            return this.data.points;

        }

        /// <summary>
        /// With an override, local players are ignored and the base map's players are returned,
        /// resolved recursively.
        /// </summary>
        public List<MapInfo.Data.PlayerInfo> GetPlayers() {

            if (this.overrideMap != null) {

                return this.overrideMap.GetPlayers();

            }

            return this.data.players;

        }

    }

}
