/*
 * Describes one map as a set of modules: header modules are held as direct references, and the
 * rest as resource references that OnLoad loads one by one into non-serialized fields. The
 * expected order is OnLoad, then optionally OnLoadLate to release this object's hold on the
 * resources, then OnUnload, which unloads every module and, outside the editor, destroys the
 * loaded ones. Points, players and destructible objects come as source and override pairs; the
 * getters combine them and the editing methods write only to the override side. GetByComplexity
 * redirects to per-difficulty variants of the map.
 */
using System;
using System.Linq;
using BRINOLIO.Database.Map;
using Mode = BRINOLIO.Gameplay.Battle.Mode;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
    public class MapBaseInfo : BRINOLIO.Database.DatabaseItemBaseInfo<MapBaseInfo>, IResourceReference, UnityEngine.UI.Windows.Extensions.IProjectDependency
    {
        public int mapId;

        /// <summary>
        /// Optional per-difficulty variants of this map; GetByComplexity returns the matching one,
        /// or this object when that variant is unset.
        /// </summary>
        public MapBaseInfo easy;
        public MapBaseInfo normal;
        public MapBaseInfo hard;
        public MapBaseInfo expert;
        
        [Header("Header Modules")]
        public MapPreferencesModule preferences;
        /// <summary>
        /// playersSource is the base player list and players holds the overrides; GetPlayers merges
        /// them by client id and uses players alone when playersSource is null.
        /// </summary>
        public MapPlayersModule playersSource;
        public MapPlayersModule players;
        public MapCampaignModule campaign;

        /// <summary>
        /// OnLoad loads each ResourceAuto below into the [NonSerialized] module field beside it, so
        /// those fields are null until loading finishes and null again after OnUnload.
        /// </summary>
        [Header("Base Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto audioResource;
        [NonSerialized] public MapAudioModule audio;

        [Header("Routes Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto routesResource;
        [NonSerialized] public MapRoutesModule routes;

        [Header("Points Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto pointsSourceResource;
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto pointsResource;
        /// <summary>
        /// As with players, pointsSource is the base set and points holds the editable overrides;
        /// GetPoints merges the two.
        /// </summary>
        [NonSerialized] public MapPointsModule pointsSource;
        [NonSerialized] public MapPointsModule points;

        [Header("Destructible Objects Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto destructibleObjectsSourceResource;
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto destructibleObjectsResource;
        /// <summary>
        /// A non-null destructibleObjectsSource only switches the edit methods to matching by
        /// position; GetDestructibleObjects returns the override list alone.
        /// </summary>
        [NonSerialized] public MapDestructibleObjectsModule destructibleObjectsSource;
        [NonSerialized] public MapDestructibleObjectsModule destructibleObjects;

        [Header("Environment Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto environmentResource;
        [NonSerialized] public MapEnvironmentModule environment;

        [Header("Zones Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto zonesResource;
        [NonSerialized] public MapZonesModule zones;
        
        [Header("Other Modules")]
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto tutorialResource;
        [NonSerialized] public MapTutorialModule tutorial;
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto botResource;
        [NonSerialized] public MapBotModule bot;
        
        [ResourceParameters(ResourceAuto.ControlType.None)]
        public ResourceAuto timeModResource;
        [NonSerialized] public MapTimeModModule timeMod;

        /// <summary>
        /// Loads the eleven module resources in argument order through ME.Utilities.CallInSequence
        /// and passes callback on to it. Each item calls c on both success and failure, and
        /// createInstance is true in every mode except Editor before it is handed to
        /// Instantiator.Instantiate.
        /// </summary>
        public void OnLoad(System.Action callback, Mode mode)
        {
            var createInstance = mode != Mode.Editor;
            
            // Global counter for all referenced objects
            var index = 0;
            ME.Utilities.CallInSequence(callback, true, 
                (item, c) =>
                {
                    // index is captured by the lambdas, not copied, and the switch reads it when
                    // the asset arrives. So case N maps to the Nth argument only if each load
                    // completes before the next item increments it. Example: the fourth item,
                    // pointsResource, sets index to 4 and fills points.
                    index++;
                    WindowSystemResources.LoadRefCounter<UnityEngine.Object>(this, item, (asset) =>
                    {
                        // Case numbers follow the argument order below, not the field order;
                        // environment is 11 because environmentResource is passed last, so
                        // reordering the arguments means renumbering the cases.
                        switch (index)
                        {
                            case 1: audio = Instantiator.Instantiate(asset as MapAudioModule, createInstance); break;
                            case 2: routes = Instantiator.Instantiate(asset as MapRoutesModule, createInstance); break;
                            case 3: pointsSource = Instantiator.Instantiate(asset as MapPointsModule, createInstance); break;
                            case 4: points = Instantiator.Instantiate(asset as MapPointsModule, createInstance); break;
                            case 5: destructibleObjectsSource = Instantiator.Instantiate(asset as MapDestructibleObjectsModule, createInstance); break;
                            case 6: destructibleObjects = Instantiator.Instantiate(asset as MapDestructibleObjectsModule, createInstance); break;
                            case 7: zones = Instantiator.Instantiate(asset as MapZonesModule, createInstance); break;
                            case 8: tutorial = Instantiator.Instantiate(asset as MapTutorialModule, createInstance); break;
                            case 9: bot = Instantiator.Instantiate(asset as MapBotModule, createInstance); break;
                            case 10: timeMod = Instantiator.Instantiate(asset as MapTimeModModule, createInstance); break;
                            case 11: environment = Instantiator.Instantiate(asset as MapEnvironmentModule, createInstance); break;
                        }

                        c();

                    }, () =>
                    {
                        // The failure path still calls c so the later modules load, and the field
                        // for this item stays null.
                        c();
                        
                    }, true);

                },
                audioResource,
                routesResource,
                pointsSourceResource,
                pointsResource,
                destructibleObjectsSourceResource,
                destructibleObjectsResource,
                zonesResource,
                tutorialResource,
                botResource,
                timeModResource,
                environmentResource);
        }

        /// <summary>
        /// Meant to run after OnLoad. Outside the editor, it releases this object's reference on
        /// each resource with unloadResources: false and leaves the module fields set by OnLoad
        /// untouched. In Editor mode, nothing is released.
        /// </summary>
        public void OnLoadLate(Mode mode)
        {
            var unloadResources = mode != Mode.Editor;
            if (unloadResources)
            {
                // Make all resources unused
                WindowSystemResources.Unload(this, audioResource, unloadResources: false);
                WindowSystemResources.Unload(this, routesResource, unloadResources: false);
                WindowSystemResources.Unload(this, pointsSourceResource, unloadResources: false);
                WindowSystemResources.Unload(this, pointsResource, unloadResources: false);
                WindowSystemResources.Unload(this, destructibleObjectsSourceResource, unloadResources: false);
                WindowSystemResources.Unload(this, destructibleObjectsResource, unloadResources: false);
                WindowSystemResources.Unload(this, zonesResource, unloadResources: false);
                WindowSystemResources.Unload(this, tutorialResource, unloadResources: false);
                WindowSystemResources.Unload(this, botResource, unloadResources: false);
                WindowSystemResources.Unload(this, timeModResource, unloadResources: false);
                WindowSystemResources.Unload(this, environmentResource, unloadResources: false);
            }
        }

        /// <summary>
        /// Header modules are serialized references, so they are only unloaded and kept. Loaded
        /// modules are unloaded, destroyed when isEditor is false and set to null either way, so
        /// the getters below need OnLoad again before use.
        /// </summary>
        public void OnUnload(bool isEditor)
        {
            if (this.preferences != null) this.preferences.Unload();
            if (this.playersSource != null) this.playersSource.Unload();
            if (this.players != null) this.players.Unload();
            if (this.campaign != null) this.campaign.Unload();

            if (this.audio != null) this.audio.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.audio);
            }
            this.audio = null;

            if (this.routes != null) this.routes.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.routes);
            }
            this.routes = null;

            if (this.pointsSource != null) this.pointsSource.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.pointsSource);
            }
            this.pointsSource = null;
                
            if (this.points != null) this.points.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.points);
            }
            this.points = null;

            if (this.destructibleObjectsSource != null) this.destructibleObjectsSource.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.destructibleObjectsSource);
            }
            this.destructibleObjectsSource = null;
            
            if (this.destructibleObjects != null) this.destructibleObjects.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.destructibleObjects);
            }
            this.destructibleObjects = null;
            
            if (this.zones != null) this.zones.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.zones);
            }
            this.zones = null;
            
            if (this.tutorial != null) this.tutorial.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.tutorial);
            }
            this.tutorial = null;
            
            if (this.bot != null) this.bot.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.bot);
            }
            this.bot = null;

            if (this.timeMod != null) this.timeMod.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.timeMod);
            }
            this.timeMod = null;
            
            if (this.environment != null) this.environment.Unload();
            if (isEditor == false)
            {
                Instantiator.Destroy(this.environment);
            }
            this.environment = null;
        }

        /// <summary>
        /// Example: Hard with hard set returns hard, while Hard with hard null returns this map.
        /// Any value outside the four cases also returns this map. Only one level of redirection is
        /// done.
        /// </summary>
        public MapBaseInfo GetByComplexity(BRINOLIO.Managers.AIComplexity complexity)
        {
            var result = this;
            switch (complexity)
            {
                case BRINOLIO.Managers.AIComplexity.Easy:
                    result = this.easy ?? result;
                    break;
                case BRINOLIO.Managers.AIComplexity.Normal:
                    result = this.normal ?? result;
                    break;
                case BRINOLIO.Managers.AIComplexity.Hard:
                    result = this.hard ?? result;
                    break;
                case BRINOLIO.Managers.AIComplexity.Expert:
                    result = this.expert ?? result;
                    break;
            }

            return result;
        }

        public System.Collections.Generic.List<MapPointsModule.PointInfo> GetPoints()
        {
            // Without pointsSource, the override list from points is returned as it is; with it,
            // MapPointsModule.Merge builds the result from the source list and then the overrides.
            var result = this.points.GetList();
            if (this.pointsSource != null)
            {
                result = MapPointsModule.Merge(this.pointsSource.GetList(), result);
            }

            return result;
        }

        public System.Collections.Generic.List<MapDestructibleObjectsModule.DestructibleObjectInfo> GetDestructibleObjects()
        {
            return this.destructibleObjects.list;
        }

        public System.Collections.Generic.List<MapZonesModule.ZoneInfo> GetZones()
        {
            return this.zones.list;
        }

        public System.Collections.Generic.List<MapPlayersModule.PlayerInfo> GetPlayers()
        {
            // Without playersSource, this is the module's own list, so a caller that modifies it
            // changes players; with playersSource, the result is a new list built by Merge.
            var result = this.players.GetList();
            if (this.playersSource != null)
            {
                result = MapPlayersModule.Merge(this.playersSource.GetList(), result);
            }

            return result;
        }

        public MapPlayersModule.PlayerInfo GetPlayerByColor(RaceInfo.PlayerColor color)
        {
            // Searches the merged list and returns the first player with that color, or null when
            // none has it.
            return this.GetPlayers().FirstOrDefault(p => p.player.color == color);
        }

        public bool SetPointPosition(int index, Vector2 position)
        {
            // With a source list, index addresses the merged list from GetPoints, and a point can
            // be moved only if the override list holds a point at the same position.
            if (this.pointsSource != null)
            {
                var oldPoint = this.GetPoints()[index];
                var result = this.points.GetList().Any(x => x.position == oldPoint.position);
                if (result == true)
                {
                    // The override is found by the position of the merged point, since indices of
                    // the two lists need not line up.
                    this.points.GetList().First(x => x.position == oldPoint.position).position = position;
                }
                else
                {
                    // A point that exists only in the source list stays where it is and the call
                    // returns false; for example, if merged point 2 at (10, 20) has no override at
                    // (10, 20), nothing moves.
                    Debug.LogWarning("Can't move point to avoid data loss");
                    return false;
                }
            }
            else
            {
                // Without a source, index addresses the override list directly, and an index out
                // of range throws ArgumentOutOfRangeException.
                this.points.GetList()[index].position = position;
            }

            return true;
        }
        
        public bool SetDestructibleObjectPosition(int index, Vector2 position)
        {
            // GetDestructibleObjects returns destructibleObjects.list itself, so in both branches
            // index addresses that list and the position check compares against that same list.
            if (this.destructibleObjectsSource != null)
            {
                var oldDestructiboeObject = this.GetDestructibleObjects()[index];
                var result = this.destructibleObjects.list.Any(x => x.position == oldDestructiboeObject.position);
                if (result == true)
                {
                    this.destructibleObjects.list[index].position = position;
                }
                else
                {
                    Debug.LogWarning("Can't move point to avoid data loss");
                    return false;
                }
            }
            else
            {
                this.destructibleObjects.list[index].position = position;
            }

            return true;
        }
        
        /// <summary>
        /// With a source, removes every override point that shares the position of merged point
        /// index, so all duplicates at that position go at once; a point found only in the source
        /// list yields false.
        /// </summary>
        public bool RemovePointAt(int index)
        {
            if (this.pointsSource != null)
            {
                var point = this.GetPoints()[index];
                var result = this.points.GetList().Any(x => x.position == point.position);
                if (result == true)
                {
                    this.points.GetList().RemoveAll(x => x.position == point.position);
                }
                else
                {
                    Debug.LogWarning("Can't remove point to avoid data loss");
                    return false;
                }
            }
            else
            {
                // Without a source, removes by index in the override list, which shifts the
                // indices of the later points down by one.
                this.points.GetList().RemoveAt(index);
            }

            return true;
        }

        public bool RemoveDestructibleObjectAt(int index)
        {
            if (this.destructibleObjectsSource != null)
            {
                var destructibleObjectInfo = this.GetDestructibleObjects()[index];
                // RemoveAll removes every entry at that position, not only the one at index; a
                // count of 0 becomes the false result.
                var count = this.destructibleObjects.list.RemoveAll(x => x.position == destructibleObjectInfo.position);
                if (count == 0) Debug.LogWarning("Can't remove destructible object to avoid data loss");
                return count != 0;
            }
            
            this.destructibleObjects.list.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// New points and objects go only into the override modules, never the source ones, and the
        /// module field must already have been loaded by OnLoad.
        /// </summary>
        public void AddPoint(MapPointsModule.PointInfo pointInfo)
        {
            this.points.Add(pointInfo);
        }

        public void AddDestructibleObject(MapDestructibleObjectsModule.DestructibleObjectInfo destructibleObjectInfo)
        {
            this.destructibleObjects.Add(destructibleObjectInfo);
        }
        
        public void SetupRoutes(bool forced)
        {
            // Routes are built from the merged points, so this should run after point edits;
            // forced is passed unchanged to MapRoutesModule.Setup.
            this.routes.Setup(this.GetPoints(), forced);
        }

        public void RemoveRoute(int pointIndex)
        {
            // pointIndex is handed unchanged to MapRoutesModule.Remove, which decides how it is
            // interpreted.
            this.routes.Remove(pointIndex);
        }

        [ContextMenu("Scan Zones")]
        public void ScanZones()
        {
        }
        
        [ContextMenu("Scan Map")]
        public bool ScanMap()
        {
            this.ScanZones();

            var result = false;

            return result;
        }

    }
}
