/*
 * Turns a battle into a map-editor session. On load begin it saves and empties the AI list and
 * replaces isMeCheck with a check that always returns true. On load end it spawns one spline
 * visualizer per route and one zone visualizer per map zone. On unload it puts both battle
 * settings back. The visualizers are tracked in lists, so they can be recycled before being
 * rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Managers;
using BRINOLIO.MapEditor;
using UnityEngine;
using UnityEngine.Extensions;
using BRINOLIO.Extensions;
namespace BRINOLIO.Gameplay.Modules
{
    [System.Serializable]
    public class EditorModule : ModuleBase
    {
        /// <summary>
        /// One spline visualizer per route, matched to routes by spline id.
        /// </summary>
        private readonly List<BRINOLIO.MapEditor.SplineVisualizer> list = new List<MapEditor.SplineVisualizer>();
        private List<BRINOLIO.Gameplay.Modules.AI.AIBase> aiList;
        /// <summary>
        /// Route id that GetCurrentSplineVisualiser matches against spline ids.
        /// </summary>
        public int currentRouteId;
        private MapEditor.ZoneVisualizer zoneSource;
        private readonly List<ZoneVisualizer> _zones = new List<ZoneVisualizer>();
        public List<ZoneVisualizer> zones
        {
            get
            {
                return this._zones;
            }
        }
        public EditorModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root)
        {
        }

        /// <summary>
        /// Puts back the AI list and isMeCheck that were taken over in OnLoadBegin, at unload.
        /// </summary>
        public override void OnUnload(System.Action callback)
        {
            this.battle.players.isMeCheck = null;
            // Relies on OnLoadBegin having filled aiList. The saved copy replaces the list object
            // rather than refilling the emptied one.
            this.battle.ai.list = this.aiList;
            base.OnUnload(callback);
        }

        public BRINOLIO.MapEditor.SplineVisualizer GetSplineVisualizer(BRINOLIO.Gameplay.Modules.Routes.Spline spline)
        {
            // Matches by spline id and skips null entries. Returns null when no visualizer has
            // that id.
            return this.list.FirstOrDefault(item => item != null && item.spline.id == spline.id);
        }
        public BRINOLIO.MapEditor.SplineVisualizer GetCurrentSplineVisualiser()
        {
            return this.list.FirstOrDefault(item => item != null && item.spline.id == this.currentRouteId);
        }
        public override void OnLoadBegin(System.Action callback)
        {
            // A copy is saved, as the list is cleared next, so the restore puts back its earlier
            // contents.
            this.aiList = new List<BRINOLIO.Gameplay.Modules.AI.AIBase>(this.battle.ai.list);
            this.battle.ai.list.Clear();

            this.battle.players.isMeCheck = () => { return true; }; ;
            base.OnLoadBegin(callback);
        }

        public void ClearSplines()
        {
            // Each visualizer is recycled before the list is cleared, so none is left spawned
            // without a reference.
            for (int i = 0; i < this.list.Count; i++)
            {
                this.list[i].Recycle();
            }
            this.list.Clear();
        }
        public void InitSplines()
        {
            // Clearing first lets InitSplines run again without doubling the visualizers.
            this.ClearSplines();
            var splineSource = DatabaseManager.GetSource<SplineVisualizer>(db => db.editorRouteSource);
            var routes = this.battle.routes.GetList();
            for (int i = 0; i < routes.Count; i++)
            {
                var route = routes[i];
                var go = splineSource.Spawn();
                // Each visualizer is detached from any parent before Init.
                go.transform.SetParent(null);
                go.SetTransformAs();
                go.Init(this.battle, this.battle.GetRoot().GetWindow(), this.battle.map, route.routeInfo, route.spline);
                this.list.Add(go);
            }
        }

        public override void OnLoadEnd()
        {
            base.OnLoadEnd();
            // zoneSource is fetched before any zone is spawned, because SpawnZone returns null
            // while it is unset.
            this.zoneSource = DatabaseManager.GetSource<BRINOLIO.MapEditor.ZoneVisualizer>(db => db.editorZoneSource);
            // Zone visualizers from an earlier load are recycled first, so reloading does not
            // duplicate them.
            for (int i = 0; i < this.zones.Count; i++)
            {
                this.zones[i].Recycle();
            }
            this.zones.Clear();
            this.InitSplines();
            var zones = this.battle.map.zones.list;
            for (int i = 0; i < zones.Count; i++)
            {
                this.SpawnZone(zones[i]);
            }
        }

        public MapEditor.ZoneVisualizer SpawnZone(Database.Map.MapZonesModule.ZoneInfo zoneInfo)
        {
            // Spawns nothing until OnLoadEnd has fetched the zone source.
            if (this.zoneSource == null)
            {
                return null;
            }
            var item = this.zoneSource.Spawn();
            item.transform.SetParent(null);
            item.SetTransformAs();
            item.Init(this.battle, this.battle.map, zoneInfo);
            this.zones.Add(item);
            return item;
        }
        public void RemoveZone(ZoneVisualizer zoneVisualizer)
        {
            // Recycles the visualizer and drops it from the tracked list.
            zoneVisualizer.Recycle();
            this.zones.Remove(zoneVisualizer);
        }

        public override void Update(float deltaTime)
        {
        }
    }
}
