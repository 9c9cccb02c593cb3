/*
 * Keeps the list of map records from the database and serves lookups, random picks, matchmaking
 * lists and player groupings from it. The list is re-read when the local profile's test variant
 * changes. Loaded maps are cached under a long key built from map id and AI complexity. LoadMap
 * answers from that cache, queues the callback when a load for the same key is already in flight,
 * or else starts the map's OnLoad. On completion it runs OnLoadLate, caches the map and calls each
 * queued callback. UnloadMap drops the cache entries for complexity values 0 through 4.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.Multiplayer;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using System;
using MapPlayerInfo = BRINOLIO.Database.Map.MapPlayersModule.PlayerInfo;
using MatchingMap = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters.Map;
using Battle = BRINOLIO.Gameplay.Battle;

namespace BRINOLIO.Managers
{
    public class MapsManager : BaseManager<MapsManager>
    {

        /// <summary>
        /// Replaced as a whole on initialization and on test-variant change. Other members read it
        /// without a null check, so InitializeLate must have run first.
        /// </summary>
        public MapBaseInfo[] maps;

        /// <summary>
        /// Key is (mapId &lt;&lt; 16) | (complexity &amp; 0xFFFF). For example, map 7 with
        /// complexity 2 gives 7 * 65536 + 2 = 458754.
        /// </summary>
        private Dictionary<long, MapBaseInfo> loaded = new Dictionary<long, MapBaseInfo>();
        /// <summary>
        /// Callbacks waiting on a load in flight, under the same key as loaded. A list may hold
        /// null entries, which are skipped when the load completes.
        /// </summary>
        private Dictionary<long, List<Action<MapBaseInfo>>> loading = new Dictionary<long, List<Action<MapBaseInfo>>>();
        
        public override IEnumerator InitializeLate(System.Action callback)
        {
            maps = DatabaseManager.GetFiltered<MapBaseInfo>(null);

            // Subscribes so the map list is fetched again whenever the profile's test variant
            // changes.
            SocialUtils.GetActive().GetLocalProfile().AddCallback(CallbackEventType.TestVariantChanged,
                new Action<IProfile>(OnTestVariantChanged));
            
            return base.InitializeLate(callback);
        }

        private void OnTestVariantChanged(IProfile profile)
        {
            maps = DatabaseManager.GetFiltered<MapBaseInfo>(null);
        }

        /// <summary>
        /// Linear scan over the current map list.
        /// </summary>
        public bool IsExists(int mapId)
        {
            return maps.Any(info => info.mapId == mapId);
        }

        /// <summary>
        /// Reads the shared instance's list and returns a default LocalizationKey when no map has
        /// this id.
        /// </summary>
        public static LocalizationKey GetMapName( long id )
        {
            var ret = new LocalizationKey();

            MapBaseInfo mapInfo = MapsManager.instance.maps.FirstOrDefault(mi => mi.mapId == id);

            if (mapInfo != null)
            {
                ret = mapInfo.title;
            }

            return ret;
        }
        
        public static MatchingMap[] GetMapsForMatching()
        {
            var src = instance.maps;

            // Inside a custom-game room every map is eligible; elsewhere the list is first
            // narrowed by AwardsUtilities.
            if (!CustomGameManager.IsInRoom())
            {
                src = AwardsUtilities.FilterByAwards(src);
            }

            return
                src.Where(x => x.preferences.multiplayer == true)
                    .Select(x => new MatchingMap {id = x.mapId})
                    .ToArray();
        }

        public static MatchingMap[] GetMapsForMatching(int players)
        {
            var src = instance.maps;

            if (!CustomGameManager.IsInRoom())
            {
                src = AwardsUtilities.FilterByAwards(src);
            }
            
            return
                src
                    .Where(x => x.preferences.multiplayer && x.GetPlayers().Count == players)
                    .Select(x => new MatchingMap { id = x.mapId })
                    .ToArray();
        }

        public static MatchingMap[] GetMapsForMatching(int players, Database.Map.Mode mode)
        {
            var src = instance.maps;

            if (!CustomGameManager.IsInRoom())
            {
                src = AwardsUtilities.FilterByAwards(src);
            }
            
            return
                src
                    .Where(x => x.preferences.multiplayer && x.GetPlayers().Count == players &&
                                x.preferences.HasMode(mode) == true)
                    .Select(x => new MatchingMap { id = x.mapId })
                    .ToArray();
        }

        public static ConnectedGroup GetPlayersConnectedGroup(MapBaseInfo mapInfo, Database.Map.Mode mode)
        {
            return new ConnectedGroup(mapInfo, mode);
        }

        /// <summary>
        /// Appends to outGroups without clearing it, so groups already in the list are also
        /// searched for teammates in COOP.
        /// </summary>
        public static void GetPlayerGroups(Database.Map.Mode mode, List<PlayerConnectionInfo> connectedPlayersInfo, List<PlayersGroup> outGroups)
        {
            // Any mode other than FFA or COOP is handled as FFA.
            if (mode != Database.Map.Mode.FFA && mode != Database.Map.Mode.COOP)
            {
                mode = Database.Map.Mode.FFA;
            }

            if (mode == Database.Map.Mode.FFA)
            {
                // FFA puts every connection in its own group, after refreshing its user data when
                // a user is present.
                for( int i = 0, count = connectedPlayersInfo.Count; i < count; ++ i)
                {
                    var connectionPlayerInfo = connectedPlayersInfo[i];
                    if (connectionPlayerInfo.user != null)
                    {
                        connectionPlayerInfo.user.Update();
                    }

                    outGroups.Add(new PlayersGroup(connectionPlayerInfo));
                }
            }
            else
            if (mode == Database.Map.Mode.COOP)
            {
                for( int i = 0, count = connectedPlayersInfo.Count; i < count; ++ i)
                {
                    var playerInfo = connectedPlayersInfo[i];
                    if (playerInfo.user != null)
                    {
                        playerInfo.user.Update();
                    }

                    // A player joins the first group whose team equals the player's team, unless
                    // that team is None. Players with team None always start a new group.
                    var teammate = playerInfo == null ? null : outGroups.FirstOrDefault(g => g.team != (int)MapInfo.Team.None && g.team == playerInfo.info.team);
                    if (teammate != null)
                    {
                        teammate.Add(playerInfo);
                    }
                    else
                    {
                        outGroups.Add(new PlayersGroup(playerInfo));
                    }
                }
            }            
        }

        /// <summary>
        /// Walks the map's player list in order and returns the first player accepted by the
        /// predicate. Returns null when none match or the list is empty.
        /// </summary>
        public Database.PlayerInfo GetPlayerFirst(MapBaseInfo map, System.Func<MapPlayerInfo, bool> predicate = null )
        {
            List<MapPlayerInfo> list = map.players.GetList();
            
            foreach ( MapPlayerInfo mapPlayerInfo in list )
            {
                if ( predicate == null || predicate( mapPlayerInfo ) )
                {
                    return mapPlayerInfo.player;
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns an array, which is empty when nothing matches.
        /// </summary>
        public Database.PlayerInfo[] GetPlayers(MapBaseInfo map, System.Func<MapPlayerInfo, bool> predicate = null )
        {
            List<MapPlayerInfo> list = map.players.GetList();
            List<Database.PlayerInfo> players = new List<Database.PlayerInfo>();
            
            foreach ( MapPlayerInfo mapPlayerInfo in list )
            {
                if ( predicate == null || predicate( mapPlayerInfo ) )
                {
                    players.Add( mapPlayerInfo.player );
                }
            }
            
            return players.ToArray();
        }

        /// <summary>
        /// Removes cached entries for complexity values 0 to 4 only. Map 3, for example, clears
        /// keys 196608 to 196612. Entries under other complexity values and loads still in flight
        /// are left alone.
        /// </summary>
        public void UnloadMap( MapBaseInfo mapInfo, bool isEditor )
        {
            mapInfo.OnUnload(isEditor);

            long loadedKey = ((long) mapInfo.mapId << 16) | (0 & 0xFFFF);
            loaded.Remove(loadedKey);
            
            loadedKey = ((long) mapInfo.mapId << 16) | (1 & 0xFFFF);
            loaded.Remove(loadedKey);
            
            loadedKey = ((long) mapInfo.mapId << 16) | (2 & 0xFFFF);
            loaded.Remove(loadedKey);
            
            loadedKey = ((long) mapInfo.mapId << 16) | (3 & 0xFFFF);
            loaded.Remove(loadedKey);
            
            loadedKey = ((long) mapInfo.mapId << 16) | (4 & 0xFFFF);
            loaded.Remove(loadedKey);
        }

        public MapBaseInfo GetMap(int id)
        {
            var map = maps.FirstOrDefault(mapInfo => mapInfo.mapId == id);
            return map;
        }

        /// <summary>
        /// Returns the cached map at once, or null after onFailed for an unknown id. Otherwise it
        /// returns the record before loading finishes. While a load for the key is already pending,
        /// that record is the base record found by id, not the complexity variant.
        /// </summary>
        public MapBaseInfo LoadMap(int id, System.Action<MapBaseInfo> callback = null, System.Action onFailed = null, AIComplexity complexity = AIComplexity.Any, Battle.Mode mode = Battle.Mode.Default)
        {
            long loadedKey = ((long) id << 16) | ((int) complexity & 0xFFFF);
            MapBaseInfo result;
            if ( loaded.TryGetValue( loadedKey, out result ) )
            {
                if ( callback != null )
                {
                    callback( result );
                }
                return result;
            }

            var map = maps.FirstOrDefault(mapInfo => mapInfo.mapId == id);
            if ( map == null )
            {
                if (onFailed != null)
                {
                    onFailed();
                }

                return map;
            }
            
            List<Action<MapBaseInfo>> listeners;
            if ( loading.TryGetValue( loadedKey, out listeners ) )
            {
                if ( callback != null )
                {
                    listeners.Add( callback );
                }
                return map;
            }

            // For Any the base record is loaded; any other complexity swaps in the variant from
            // GetByComplexity.
            if ( (int) complexity != (int) AIComplexity.Any )
            {
                map = map.GetByComplexity( complexity );
            }
            
            // Registered before OnLoad starts, so repeat requests arriving during the load queue
            // up here instead of starting a second load.
            loading.Add( loadedKey, new List<Action<MapBaseInfo>> { callback } );

            map.OnLoad(delegate
            {
                map.OnLoadLate( mode );
                
                loaded.Add( loadedKey, map );
                
                if ( loading.ContainsKey( loadedKey ) )
                {
                    List<Action<MapBaseInfo>> actions = loading[loadedKey];
                    // The key leaves loading before the callbacks run, so a callback that calls
                    // LoadMap again finds the map in loaded.
                    loading.Remove( loadedKey );
                    if ( actions != null )
                    {
                        for ( int i = 0; i < actions.Count; i++ )
                        {
                            if ( actions[i] != null )
                            {
                                actions[i]( map );
                            }
                        }
                    }
                }
            }, mode );

            return map;
        }
        
        /// <summary>
        /// With no predicate this returns a new array holding every map.
        /// </summary>
        public MapBaseInfo[] GetMaps(System.Func<MapBaseInfo, bool> predicate = null)
        {
            return maps.Where(
                map => predicate == null || predicate(map)
                ).ToArray();
        }
        
        /// <summary>
        /// The callback is invoked synchronously, before this method returns.
        /// </summary>
        public void GetMaps(System.Action<MapBaseInfo[]> callback, System.Func<MapBaseInfo, bool> predicate = null)
        {
            callback(maps.Where(
                map => predicate == null || predicate(map))
                .ToArray()
            );
        }
        
        public int GetRandomMultiplayerMapId(System.Func<MapBaseInfo, bool> predicate = null)
        {
            return GetRandomMapId(
                map => map.preferences.multiplayer && 
                       (predicate == null || predicate(map))
            );
            
        }
        
        /// <summary>
        /// Picks a random index in [0, Length). It walks the maps, remembering the latest matching
        /// id, and stops at the first position at or past that index once a positive id has been
        /// remembered. With ids 5, 8, 9, a predicate accepting 5 and 9, and index 1, it returns 5.
        /// It returns 0 for an empty list or when nothing matches.
        /// </summary>
        public int GetRandomMapId(System.Func<MapBaseInfo, bool> predicate = null)
        {
            var randomIndex = UnityEngine.Random.Range(0, maps.Length);

            int randomMapId = 0;
            
            var index = 0;
            foreach (var map in maps)
            {
                if (predicate == null || predicate(map))
                {
                    randomMapId = map.mapId;
                }

                if (index >= randomIndex && randomMapId > 0) break;
                
                index++;
            }

            return randomMapId;
        }
        
    } //class end
} //namespace end
