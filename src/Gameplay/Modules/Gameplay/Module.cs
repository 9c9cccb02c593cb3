/*
 * Runs the gameplay layer of a battle map. It builds point and destructible-object view
 * controllers from map data in two coroutines, ticks them during play and releases them on unload.
 * Player drags and unit moves become arrow visualizers spawned from one pooled source, tracked per
 * target, per free position, or as a single current arrow. Selection highlights are kept as one
 * single selector plus a dictionary of per-object selectors. The expected order is constructor
 * (which runs Init), OnLoadBegin, OnLoadEnd (which builds the index caches), play, then OnUnload,
 * which clears pools, lists, caches and event listeners.
 */
namespace BRINOLIO.Gameplay.Modules.Gameplay {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ME;
    using UnityEngine;
    using UnityEngine.Extensions;
    using BRINOLIO.Database;
    using BRINOLIO.Database.EnergySkills;
    using BRINOLIO.Database.EnergySkills.Modificators;
    using BRINOLIO.Database.Input;
    using BRINOLIO.Database.Managers;
    using static BRINOLIO.Database.Map.MapPointsModule;
    using BRINOLIO.Gameplay.HUD;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.Gameplay.Modules.Input;
    using BRINOLIO.Gameplay.Modules.DestructibleObjects;
    using BRINOLIO.Gameplay.Modules.AI;
    using BRINOLIO.Managers.Multiplayer;
    using UnityEngine.UI.Windows.Extensions;
    using BRINOLIO.UI.Gameplay.Gameplay;
    using BRINOLIO.UI.Gameplay.Selection;

    /// <summary>
    /// Every event field and most runtime lists are marked NonSerialized, so serializing this
    /// module does not carry the loaded map state.
    /// </summary>
    [System.Serializable]
    public class Module : ModuleBase {

        /// <summary>
        /// Each nested event class below registers itself with ME.WeakReferenceInfo when
        /// constructed; the generic arguments are the payload its listeners receive.
        /// </summary>
        public class MoraleChangedEvent : ME.Events.SimpleEvent<Player, float> {
            public MoraleChangedEvent() { ME.WeakReferenceInfo.Register(this); }
        }

        public class SkillUsedEvent : ME.Events.SimpleEvent<Player, SkillItem> {
            public SkillUsedEvent() { ME.WeakReferenceInfo.Register(this); }
        }

        /// <summary>
        /// Payload is the point plus two point types; both onPointConvertBegin and
        /// onPointConvertEnd use this one type.
        /// </summary>
        public class PointConvertEvent : ME.Events.SimpleEvent<Point, PointInfo.Type, PointInfo.Type> {
            public PointConvertEvent() { ME.WeakReferenceInfo.Register(this); }
        }

        public class PointCatchedEvent : ME.Events.SimpleEvent<Player, Point> {
            public PointCatchedEvent() { ME.WeakReferenceInfo.Register(this); }
        }

        public class MoveUnitsEvent : ME.Events.SimpleEvent<IEnumerable<Point>, Point> {
            public MoveUnitsEvent() { ME.WeakReferenceInfo.Register(this); }
        }

        public class PointChangeBegin : ME.Events.SimpleEvent<Point> {
            public PointChangeBegin() { ME.WeakReferenceInfo.Register(this); }
        }

        public class PointChangeEnd : ME.Events.SimpleEvent<Point, bool> {
            public PointChangeEnd() { ME.WeakReferenceInfo.Register(this); }
        }

        public const long LOADING_MILLISECONDS = 2000L; // ms
        public const float GAMEOVER_CHECKTIME = 3f;

        [NonSerialized]
        public MoraleChangedEvent onMoraleChanged = new MoraleChangedEvent();

        [NonSerialized]
        public SkillUsedEvent onSkillUsed = new SkillUsedEvent();

        [NonSerialized]
        public PointConvertEvent onPointConvertBegin = new PointConvertEvent();

        [NonSerialized]
        public PointConvertEvent onPointConvertEnd = new PointConvertEvent();

        [NonSerialized]
        public PointCatchedEvent onPointCatched = new PointCatchedEvent();

        [NonSerialized]
        public MoveUnitsEvent onMoveUnits = new MoveUnitsEvent();

        [NonSerialized]
        public PointChangeBegin onPointUpgradeBegin = new PointChangeBegin();

        [NonSerialized]
        public PointChangeEnd onPointUpgradeEnd = new PointChangeEnd();

        /// <summary>
        /// Set while loading to the last point whose base type is Graveyard; loading does not reset
        /// it first.
        /// </summary>
        public PointInfo graveyard { get; private set; }

        /// <summary>
        /// In-map points in map order; a point's position here is the index GetPoint uses, while
        /// point.index is the key for the cache lookups.
        /// </summary>
        [NonSerialized]
        public readonly List<PointInfo> points = new List<PointInfo>();

        /// <summary>
        /// Points taken from the tail of the map list, starting at the map's outmap source index
        /// (outside editor mode); AdvanceTick, Update and OnBattleStarted do not reach them.
        /// </summary>
        [NonSerialized]
        public readonly List<PointInfo> outmapPoints = new List<PointInfo>();

        /// <summary>
        /// Keyed by the map's cave group id; each CaveGroup also gets a dense index from 0 in
        /// creation order.
        /// </summary>
        [NonSerialized]
        public readonly SimpleDictionary<int, CaveGroup> caves = new SimpleDictionary<int, CaveGroup>(4);

        /// <summary>
        /// Kept up to date by the onTypeChanged listener added in LoadPoints_YIELD, so points that
        /// become towers later are added and ones that stop being towers are removed.
        /// </summary>
        [NonSerialized]
        public List<PointInfo> towers = new List<PointInfo>();

        [NonSerialized]
        private readonly List<PointInfo> smithies = new List<PointInfo>();

        [NonSerialized]
        public readonly List<DestructibleObjectInfo> destructibleObjects = new List<DestructibleObjectInfo>();

        /// <summary>
        /// Target point to (source point to arrow): the arrows drawn by
        /// ShowArrow(IEnumerable&lt;Point&gt;, Point, ...) grouped by the point they point at.
        /// </summary>
        private readonly SimpleDictionary<Point, SimpleDictionary<Point, DirectionVisualizerComponent>> directionVisualizers = new SimpleDictionary<Point, SimpleDictionary<Point, DirectionVisualizerComponent>>(4);
        /// <summary>
        /// Initialised in OnLoadEnd after the points exist and unloaded in Unload.
        /// </summary>
        public readonly PointFire pointFire = new PointFire();

        /// <summary>
        /// Memo of the first PointsPlague modificator found in each skill's data; see
        /// GetPlagueInfo.
        /// </summary>
        private readonly SimpleDictionary<SkillItem, PointsPlague> plagueData = new SimpleDictionary<SkillItem, PointsPlague>(4);

        /// <summary>
        /// Reused one-element list so OnMoveUnits(Point, ...) can call MoveUnits without
        /// allocating; its content changes on every such call.
        /// </summary>
        private readonly List<Point> tmpPointsFrom = new List<Point>();

        /// <summary>
        /// Cache from point index to index in points list
        /// </summary>
        [NonSerialized]
        private UnityEngine.UI.Windows.Extensions.Cache pointIndexToArrayIndex = new UnityEngine.UI.Windows.Extensions.Cache();

        /// <summary>
        /// Cache from point index to index in outmapPoints list
        /// </summary>
        [NonSerialized]
        private UnityEngine.UI.Windows.Extensions.Cache outmapPointIndexToArrayIndex = new UnityEngine.UI.Windows.Extensions.Cache();

        /// <summary>
        /// World position of the single selector's transform, with z dropped by the conversion to
        /// Vector2.
        /// </summary>
        public Vector2 selectionPosition {
            get { return this.selection.transform.position; }
        }

        public override ModuleGroup group { get { return ModuleGroup.Gameplay; } }

        /// <summary>
        /// False only when the last input source was touch; every selector method checks this first
        /// and does nothing on touch input.
        /// </summary>
        public bool needInSelector {
            get {
                var source = JoystickInputModule.lastInputSource;
                return (source != InputSource.Touch);
            }
        }

        /// <summary>
        /// Init runs straight away, so root must already provide selection and
        /// directionVisualizerSource when the module is constructed.
        /// </summary>
        public Module(Battle battle, GameplayComponent root) : base(battle, root) {
            this.points = new List<PointInfo>();
            this.Init();
        }

        /// <summary>
        /// Hides the selector and arrows immediately, then starts loading; callback runs once both
        /// loading coroutines have finished.
        /// </summary>
        public override void OnLoadBegin(System.Action callback) {
            this.Reset();

            this.LoadMap(this.battle.map, callback);
        }

        /// <summary>
        /// Runs after loading: the HUD layer is added unless the battle is in NoHUD mode, every
        /// point gets LateInit once all points exist, and the index caches are built from the final
        /// lists.
        /// </summary>
        public override void OnLoadEnd() {

            // HasNoMode(NoHUD) being true means NoHUD is not set, so the HUD layer is added only
            // in that case.
            if (this.battle.HasNoMode(Battle.Mode.NoHUD) == true) this.root.hudScreen.AddLayer(this.root.layers.hud);

            foreach (var point in this.points) {

                point.LateInit();

            }

            this.CheckDebuteWriting();

            base.OnLoadEnd();

            // Must follow loading, because the caches store list positions; until they are filled,
            // GetPointInfo uses a linear search.
            this.CreateCache();

            // The arrow pool is sized from the map's point count, which includes outmap entries.
            this.directionVisualizerSource.CreatePool(this.battle.map.points.list.Count, this.directionVisualizerSource.transform.parent);

            this.pointFire.Init();

        }

        /// <summary>
        /// Only in-map points are told that the battle has started.
        /// </summary>
        public override void OnBattleStarted() {

            foreach (var item in this.points) {
                item.OnBattleStarted();
            }

        }

        /// <summary>
        /// When DebutPlayer.writeDebut is set, log display is turned on for all in-map points.
        /// </summary>
        void CheckDebuteWriting() {

            if(DebutPlayer.writeDebut) {

                this.SetLogVisible(true);

            }

        }

        /// <summary>
        /// For each in-map and outmap point, recycles its view, unregisters its network object and
        /// unloads it. Destructible objects are recycled and their building info gets OnUnload once
        /// per object. The three lists are emptied afterwards; towers and smithies are left as they
        /// are.
        /// </summary>
        public void UnloadPoints() {

            UnityEngine.Debug.Log("UnloadPoints: points");
            for (int i = 0; i < points.Count; i++) {

                var info = points[i];
                info.viewController.Recycle();
                info.UnregisterNetworkObject();
                info.Unload();
                UnityEngine.Debug.Log($"UnloadPoints: points[{i}]");

            }
            UnityEngine.Debug.Log("UnloadPoints: outmapPoints");
            for (int i = 0; i < outmapPoints.Count; i++) {

                var info = outmapPoints[i];
                info.viewController.Recycle();
                info.UnregisterNetworkObject();
                info.Unload();
                UnityEngine.Debug.Log($"UnloadPoints: outmapPoints[{i}]");

            }
            for (int i = 0; i < destructibleObjects.Count; i++) {

                destructibleObjects[i].viewController.Recycle();
                destructibleObjects[i].destructionObjectBuildingInfo.OnUnload();

            }

            this.points.Clear();
            this.outmapPoints.Clear();
            this.destructibleObjects.Clear();

        }

        /// <summary>
        /// Releases in order: arrows, points, the single and per-object selectors, the selector and
        /// arrow pools, the root reference, every event's listeners, and the index caches.
        /// base.OnUnload runs last with the callback.
        /// </summary>
        public override void OnUnload(System.Action callback) {

            this.directionVisualizerSource.pathPoint.ClearPool();
            this.Unload();
            this.UnloadPoints();

            this.selection.Unload();
            this.selection.Recycle();

            foreach (var sel in this.excludeSelectionComponents) {

                sel.Unload();
                sel.Recycle();

            }

            foreach (var kt in this.currentSelectedObjects) {

                kt.Value.Unload();
                kt.Value.Recycle();

            }

            this.excludeSelectionComponents.Clear();
            this.currentSelectedObjects.Clear();

            this.directionVisualizerSource.ClearPool();
            this.selectionSource.ClearPool();

            this.root = null;

            this.onMoraleChanged.RemoveAllListeners();
            this.onSkillUsed.RemoveAllListeners();
            this.onPointConvertBegin.RemoveAllListeners();
            this.onPointConvertEnd.RemoveAllListeners();
            this.onPointCatched.RemoveAllListeners();
            this.onMoraleChanged.RemoveAllListeners();
            this.onPointCatched.RemoveAllListeners();
            this.onMoveUnits.RemoveAllListeners();
            this.onPointUpgradeBegin.RemoveAllListeners();
            this.onPointUpgradeEnd.RemoveAllListeners();

            // With the point cache empty, GetPointInfo falls back to a linear search over the
            // in-map points.
            this.pointIndexToArrayIndex.Clear();
            this.outmapPointIndexToArrayIndex.Clear();

            base.OnUnload(callback);

        }

        /// <summary>
        /// Takes a copy of currentDirectionVisualizer first, because HideArrow(immediately: true)
        /// sets the field to null; the copy lets that visualizer still be unloaded afterwards.
        /// </summary>
        private void Unload() {

            var currentDirectionVisualizer = this.currentDirectionVisualizer;
            var directionVisualizers = this.directionVisualizers;
            this.HideArrow(immediately: true);

            if (currentDirectionVisualizer != null) {

                currentDirectionVisualizer.Unload();
                this.currentDirectionVisualizer = null;

            }

            foreach (var pair in directionVisualizers) {

                foreach (var pair2 in pair.Value) {

                    pair2.Value.Unload();

                }

            }
            this.directionVisualizers.Clear();

            this.pointFire.Unload();

        }

        /// <summary>
        /// Base tick first, then each in-map point and each destructible object gets the same
        /// deltaTime.
        /// </summary>
        public override void AdvanceTick(float deltaTime) {

            base.AdvanceTick(deltaTime);

            for (int i = 0; i < this.points.Count; i++) {

                this.points[i].AdvanceTick(deltaTime);

            }

            for(int i = 0; i < this.destructibleObjects.Count; ++i) {

                this.destructibleObjects[i].AdvanceTick(deltaTime);

            }

        }

        /// <summary>
        /// Frame updates reach only in-map points; destructible objects are advanced only in
        /// AdvanceTick.
        /// </summary>
        public override void Update(float deltaTime) {

            base.Update(deltaTime);

            for (int i = 0; i < this.points.Count; i++) {

                this.points[i].Update(deltaTime);

            }

        }

        /// <summary>
        /// root.selection becomes the pool source: a pool of 3 is made under the source's parent,
        /// the single selector is spawned and hidden, and the source itself is hidden so only
        /// spawned copies are seen. directionVisualizerSource has to be set before any SpawnArrow
        /// call.
        /// </summary>
        public void Init() {

            JoystickInputModule.InitDefaultInputSource();

            this.selectionSource = this.root.selection;
            this.selectionSource.CreatePool(3, this.selectionSource.transform.parent);
            this.CreateSingleSelector();
            this.selection.gameObject.SetActive(false);

            this.selectionSource.SetTransformAs(this.root.selection);
            this.selectionSource.gameObject.SetActive(false);

            this.directionVisualizerSource = this.root.directionVisualizerSource;

        }

        /// <summary>
        /// Hides the selectors and every arrow immediately, with no fade.
        /// </summary>
        public void Reset() {

            this.HideSelector(immediately: true);
            this.HideArrow(immediately: true);

        }

        /// <summary>
        /// Checks every ordered pair of in-map points, so each pair is measured twice. With fewer
        /// than two points the result is 0. Example: views at (0,0), (3,4) and (6,0) give distances
        /// 5, 6 and 5, so the result is 6.
        /// </summary>
        public float GetMaxDistanceBetweenPoints() {

            var max = 0f;

            for (int i = 0; i < this.points.Count; ++i) {

                var pFrom = this.points[i];

                for (int j = 0; j < this.points.Count; ++j) {

                    var pTo = this.points[j];

                    if (pFrom == pTo) continue;

                    var currentDistance = Vector2.Distance(pFrom.viewController.GetPosition(), pTo.viewController.GetPosition());

                    if (currentDistance > max) max = currentDistance;

                }

            }

            return max;

        }

        /// <summary>
        /// Hides the per-object selectors and fades out the single selector.
        /// </summary>
        public void OnPointReset(Point point) {

            this.HideSelector();

        }

        public void OnPointClick(Point point) {

        }

        public void OnPointDoubleClick(Point point) {



        }

        private DirectionVisualizerComponent currentDirectionVisualizer;
        private Point lasArrowTarget;
        /// <summary>
        /// Each OnDrag overload does nothing unless a battle exists and its status is Started. This
        /// one draws a free arrow from the point toward a screen position.
        /// </summary>
        public void OnDrag(Point from, Vector2 to) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            this.ShowArrow(from.GetPosition(), to, immediately: true, arrowMode: DirectionVisualizerComponent.ArrowMode.ShowArrow);

        }

        /// <summary>
        /// Draws a path from one point to another, with the arrow head placed at
        /// arrowTargetPosition.
        /// </summary>
        public void OnDrag(Point from, Point to, Vector2 arrowTargetPosition) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            this.ShowArrow(from: from, to: to, arrowTargetPosition: arrowTargetPosition, immediately: true, arrowMode: DirectionVisualizerComponent.ArrowMode.ShowPath);

        }

        /// <summary>
        /// One arrow from each source point toward a free position, drawn with the custom
        /// visualizers.
        /// </summary>
        public void OnDrag(List<Point> from, Vector2 to, DirectionVisualizerComponent.ArrowMode showMode = DirectionVisualizerComponent.ArrowMode.ShowArrow, bool hideImmediately = false) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            this.ShowArrow(from, to, showMode, hideImmediately);

        }

        /// <summary>
        /// A null or empty source set, or a null target, hides every arrow and still records the
        /// target. A change of target hides the old arrows first, using hideImmediately, before new
        /// ones are drawn.
        /// </summary>
        public void OnDrag(IEnumerable<Point> from, Point to, DirectionVisualizerComponent.ArrowMode showMode = DirectionVisualizerComponent.ArrowMode.ShowPath, bool hideImmediately = false) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            if (from == null || from.Any() == false || to == null) {

                this.HideArrow();
                this.lasArrowTarget = to;
                return;

            }
            if (to != this.lasArrowTarget) this.HideArrow(hideImmediately);

            this.lasArrowTarget = to;
            this.ShowArrow(from, to, immediately: true, arrowMode: showMode);

        }

        /// <summary>
        /// Turning logs on leaves the AI log flag as it is; turning them off also hides the AI log.
        /// </summary>
        public void SetLogVisible(bool visible) {

            this.points.ForEach(p => {

                p.viewController.hud.logVisible = visible;
                p.logVisible = visible;
                if (visible == false) {

                    p.viewController.hud.aiLogVisible = false;

                }


            });

        }

        /// <summary>
        /// ArrowMode is combined with |, so showArrow gives path plus arrow; otherwise only the
        /// path is shown.
        /// </summary>
        public void OnDrag(Point from, Point to, bool showArrow = false) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            var showMode = DirectionVisualizerComponent.ArrowMode.ShowPath;

            if (showArrow == true) {

                showMode |= DirectionVisualizerComponent.ArrowMode.ShowArrow;

            }

            this.ShowArrow(from: from, to: to, immediately: true, arrowMode: showMode);

        }

        /// <summary>
        /// Wraps the source in the shared tmpPointsFrom list. MoveUnits and onMoveUnits listeners
        /// receive that same list, and any listener that keeps it will see it cleared and refilled
        /// on the next call.
        /// </summary>
        public void OnMoveUnits(Point from, Point to, bool hideArrow = true, bool showArrowAnimation = false) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            this.tmpPointsFrom.Clear();
            this.tmpPointsFrom.Add(from);
            this.MoveUnits(this.tmpPointsFrom, to, hideArrow, showArrowAnimation);

        }

        public void OnMoveUnits(IEnumerable<Point> from, Point to, bool hideArrow = true, bool showArrowAnimation = false) {

            if (Battle.current == null || Battle.current.status != Battle.Status.Started) return;

            this.MoveUnits(from, to, hideArrow, showArrowAnimation);

        }

        /// <summary>
        /// Releasing a point fades out every arrow.
        /// </summary>
        public void OnPointUp(Point point) {

            this.HideArrow(immediately: false);

        }

        /// <summary>
        /// Has no battle-state check of its own. With showArrowAnimation, it clears arrows
        /// immediately and spawns one animated arrow per source whose owner allows unit moving;
        /// otherwise it fades arrows when hideArrow is set. A move order is issued only when to is
        /// not null, but onMoveUnits fires in every case.
        /// </summary>
        public void MoveUnits(IEnumerable<Point> from, Point to, bool hideArrow = true, bool showArrowAnimation = false) {

            var showSmallArrow = (to != null);

            if (showArrowAnimation == true) {

                this.HideArrow(immediately: true);
                foreach(var one in from) {

                    if (one.info.GetOwner().enableUnitsMoving == false) continue;

                    this.ShowArrowAnimation(from: one, to: to);

                }

            } else {

                if (hideArrow == true) this.HideArrow(immediately: false);

            }

            if (showSmallArrow == true) {

                // While recording a debut, sources are grouped by owner so each player issues its
                // own order. Example: A and B owned by P1 and C owned by P2 give P1.MoveUnits([A,
                // B], to) and P2.MoveUnits([C], to).
                if (DebutPlayer.writeDebut == true) {
                    
                    var dict = new Dictionary<Player, List<Point>>();
                    foreach (var one in from) {

                        List<Point> list = null;
                        var owner = one.info.GetOwner();
                        if (dict.TryGetValue(owner, out list) == false) {
                            
                            list = new List<Point>();
                            dict.Add(owner, list);

                        }
                        list.Add(one);

                    }

                    foreach (var kt in dict) {

                        kt.Key.MoveUnits(kt.Value, to);

                    }

                } else {

                    // In normal play every source is sent as an order from the local player,
                    // whoever owns it.
                    this.battle.players.me.MoveUnits(from, to);
                
                }

            }

            this.onMoveUnits.Invoke(from, to);

        }

        /// <summary>
        /// Replaces both caches with new ones that map point.index to list position. Example:
        /// outmap points with index 5 and 6 at positions 0 and 1 give 5 to 0 and 6 to 1.
        /// </summary>
        public void CreateCache() {

            this.pointIndexToArrayIndex = new UnityEngine.UI.Windows.Extensions.Cache();
            this.pointIndexToArrayIndex.Fill(this.points, (p, i) => p.index, (p, i) => i);
            this.outmapPointIndexToArrayIndex = new UnityEngine.UI.Windows.Extensions.Cache();
            this.outmapPointIndexToArrayIndex.Fill(this.outmapPoints, (p, i) => p.index, (p, i) => i);

        }

        /// <summary>
        /// Returns null for -1 or when there is no current battle. In editor mode, or before the
        /// cache is filled, it searches only in-map points by point.index. Otherwise it looks in
        /// the in-map cache, then the outmap cache; each cached position is range-checked before
        /// use, and if neither fits the result is null.
        /// </summary>
        public PointInfo GetPointInfo(int index) {
            
            if (index == -1) return null;
            if (Battle.current == null) return null;

            if (Battle.current.HasMode(Battle.Mode.Editor) == true || this.pointIndexToArrayIndex.IsEmpty() == true) {

                var idx = index;
                return this.points.FirstOrDefault(p => p.index == idx);

            } else {

                var cacheIndex = this.pointIndexToArrayIndex.GetValue(index);
                if (cacheIndex >= 0 && cacheIndex < this.points.Count) {

                    return this.points[cacheIndex];

                }

                cacheIndex = this.outmapPointIndexToArrayIndex.GetValue(index);
                if (cacheIndex >= 0 && cacheIndex < this.outmapPoints.Count) {

                    return this.outmapPoints[cacheIndex];

                }

                return null;

            }
            
        }

        /// <summary>
        /// No lookup: the info comes straight from the scene object.
        /// </summary>
        public SceneObjectInfo GetPointInfo(SceneObject obj) {

            return obj.info;

        }

        /// <summary>
        /// The as cast gives null when the info is not of type T.
        /// </summary>
        public T GetPointInfo<T>(SceneObject obj) where T : SceneObjectInfo {

            return obj.info as T;

        }

        /// <summary>
        /// Adds the floor of each matching point's value and its max value. Example: values 12.7
        /// and 5.2 with maxima 20 and 30 give value 17 and maxValue 50. With no matching points
        /// both stay 0.
        /// </summary>
        public void SumUnitsInPoints(out int value, out int maxValue, System.Func<PointInfo, bool> predicate = null) {

            value = 0;
            maxValue = 0;

            for (int i = 0; i < this.points.Count; i++) {

                var point = this.points[i];
                if (predicate == null || predicate(point) == true) {

                    value += Mathf.FloorToInt(point.GetValue());
                    maxValue += point.GetMaxValue();

                }

            }

        }

        /// <summary>
        /// Takes list positions, not point.index, and treats in-map and outmap points as one run.
        /// Example: with 10 in-map and 3 outmap points, 11 returns outmapPoints[1], and 13 or more
        /// returns null.
        /// </summary>
        public Point GetPoint(int index) {

            if (index < 0) return null;

            var pointsCount = this.points.Count;
            if (index < pointsCount) {

                return this.points[index].viewController;

            }

            if (index < (pointsCount + this.outmapPoints.Count)) {

                return this.outmapPoints[index - pointsCount].viewController;

            }

            return null;

        }

        /// <summary>
        /// Reuses the single current visualizer and spawns it only the first time it is needed; a
        /// source equal to the target draws nothing.
        /// </summary>
        public void ShowArrow(Point from, Point to, Vector2 arrowTargetPosition, bool immediately, DirectionVisualizerComponent.ArrowMode arrowMode) {

            if (from == to) return;

            if (currentDirectionVisualizer == null) {

                currentDirectionVisualizer = this.SpawnArrow();

            }

            currentDirectionVisualizer.ShowArrow(from, to, arrowTargetPosition, immediately, arrowMode);

        }

        /// <summary>
        /// Draws nothing when the two ends are within about 0.0316 units of each other, since their
        /// squared distance is then at most 0.001.
        /// </summary>
        public void ShowArrow(Vector2 from, Vector2 to, bool immediately, DirectionVisualizerComponent.ArrowMode arrowMode) {

            if ((from - to).sqrMagnitude <= 0.001f) return;

            if (currentDirectionVisualizer == null) {

                currentDirectionVisualizer = this.SpawnArrow();

            }

            currentDirectionVisualizer.ShowArrow(from, to, immediately, arrowMode);

        }

        /// <summary>
        /// Scratch list shared by the ShowArrow overloads to collect keys before removing them;
        /// each use clears it.
        /// </summary>
        private List<Point> tempDirectionVisualizers = new List<Point>();
        /// <summary>
        /// One arrow per source point toward a free position; used by ShowArrow(List&lt;Point&gt;,
        /// Vector2, ...) and cleared by HideCustomArrows.
        /// </summary>
        private readonly SimpleDictionary<Point, DirectionVisualizerComponent> customDirectionVisualizers = new SimpleDictionary<Point, DirectionVisualizerComponent>(4);
        /// <summary>
        /// Brings the custom arrows in line with from: arrows whose point is no longer listed are
        /// hidden and removed, listed points without one get a new arrow, then every arrow is
        /// redrawn toward to. Example: current {A, B} with from [B, C] hides A, spawns C, and
        /// redraws B and C.
        /// </summary>
        public void ShowArrow(List<Point> from, Vector2 to, DirectionVisualizerComponent.ArrowMode arrowMode, bool hideImmediately = false) {

            this.tempDirectionVisualizers.Clear();
            for (int i = 0; i < this.customDirectionVisualizers.Count; ++i) {

                var point = this.customDirectionVisualizers.GetKeyAt(i);

                if (from.Contains(point) == false) {

                    this.tempDirectionVisualizers.Add(point);

                }

            }

            for (int i = 0; i < this.tempDirectionVisualizers.Count; ++i) {

                // The position is looked up again for each removal because RemoveAt shifts later
                // entries.
                var indexOf = this.customDirectionVisualizers.IndexOf(this.tempDirectionVisualizers[i]);
                var visualizer = this.customDirectionVisualizers.GetValueAt(indexOf);
                visualizer.HideArrow(hideImmediately);
                this.customDirectionVisualizers.RemoveAt(indexOf);

            }

            this.tempDirectionVisualizers.Clear();
            for (int i = 0; i < from.Count; ++i) {

                var point = from[i];

                if (this.customDirectionVisualizers.ContainsKey(point) == true) continue;

                this.tempDirectionVisualizers.Add(point);

            }

            for (int i = 0; i < this.tempDirectionVisualizers.Count; ++i) {

                this.customDirectionVisualizers[this.tempDirectionVisualizers[i]] = this.SpawnArrow();

            }

            for (int i = 0; i < this.customDirectionVisualizers.Count; ++i) {

                var point = this.customDirectionVisualizers.GetKeyAt(i);
                var visualizer = this.customDirectionVisualizers.GetValueAt(i);

                visualizer.ShowArrow(point.GetPosition(), to, immediately: true, arrowMode);

            }

            this.tempDirectionVisualizers.Clear();

        }

        /// <summary>
        /// Hides each custom arrow and stops tracking all of them.
        /// </summary>
        public void HideCustomArrows(bool immediately = false) {

            for (int i = 0; i < this.customDirectionVisualizers.Count; ++i) {

                var visualizer = this.customDirectionVisualizers.GetValueAt(i);

                visualizer.HideArrow(immediately: immediately);
            
            }

            this.customDirectionVisualizers.Clear();

        }

        /// <summary>
        /// Steps: fade out arrows aimed at any other target; immediately hide arrows from sources
        /// that are no longer in from; spawn arrows for new sources. Arrows that already exist for
        /// this target are not redrawn.
        /// </summary>
        public void ShowArrow(IEnumerable<Point> from, Point to, bool immediately, DirectionVisualizerComponent.ArrowMode arrowMode) {

            for (var i = 0; i < this.directionVisualizers.Count; ++i) {

                var toVis = this.directionVisualizers.GetKeyAt(i);
                if (toVis != to) {

                    this.tempDirectionVisualizers.Add(toVis);

                }

            }

            for (var i = 0; i < this.tempDirectionVisualizers.Count; ++i) {

                // Each call removes that target's group from directionVisualizers, which is why
                // the keys are gathered into a list first.
                this.HideArrow(this.tempDirectionVisualizers[i], immediately: false);

            }
            this.tempDirectionVisualizers.Clear();

            if (this.directionVisualizers.ContainsKey(to) == false) {

                this.directionVisualizers[to] = new SimpleDictionary<Point, DirectionVisualizerComponent>(4);

            }

            var directionVisualizers = this.directionVisualizers[to];

            foreach (var kv in directionVisualizers.Keys) {

                if (from.Contains(kv) == false) {

                    this.tempDirectionVisualizers.Add(kv);

                }

            }

            for (var i = 0; i < this.tempDirectionVisualizers.Count; ++i) {

                this.HideArrow(this.tempDirectionVisualizers[i], to, immediately: true);

            }
            this.tempDirectionVisualizers.Clear();

            foreach (var point in from) {

                // Skips a source that is the target itself, and any source that already has an
                // arrow to this target.
                if (point == to || directionVisualizers.Keys.Contains(point) == true) continue;

                var visualizer = this.SpawnArrow();
                visualizer.ShowArrow(point, to, immediately, arrowMode);

                directionVisualizers[point] = visualizer;

            }

        }

        /// <summary>
        /// Returns early when the current arrow already joins the same two points, so repeated drag
        /// events don't redraw it.
        /// </summary>
        public void ShowArrow(Point from, Point to, bool immediately, DirectionVisualizerComponent.ArrowMode arrowMode) {

            if (from == to) return;
            if (this.currentDirectionVisualizer != null && this.currentDirectionVisualizer.pointTo == to && this.currentDirectionVisualizer.pointFrom == from) return;

            if (currentDirectionVisualizer == null) {

                currentDirectionVisualizer = this.SpawnArrow();

            }

            currentDirectionVisualizer.ShowArrow(from, to, immediately, arrowMode);

        }

        /// <summary>
        /// Every arrow comes from the shared pool, is initialised from the source component, and
        /// has its owner set to null.
        /// </summary>
        public DirectionVisualizerComponent SpawnArrow() {

            var visualizer = this.directionVisualizerSource.Spawn();
            visualizer.InitFromSource(this.directionVisualizerSource);
            visualizer.owner = null;

            return visualizer;

        }

        public void HideArrow() {

            this.HideArrow(immediately: false);

        }

        /// <summary>
        /// Hides the custom arrows, every arrow grouped by target and the current arrow, then drops
        /// all tracking so the next ShowArrow spawns new visualizers.
        /// </summary>
        public void HideArrow(bool immediately) {

            this.HideCustomArrows(immediately);

            foreach (var kv in this.directionVisualizers) {

                foreach (var kv2 in kv.Value) {

                    kv2.Value.HideArrow(immediately: immediately);

                }

            }
            this.directionVisualizers.Clear();

            if (currentDirectionVisualizer == null) return;

            currentDirectionVisualizer.HideArrow(immediately);
            currentDirectionVisualizer = null;

        }

        /// <summary>
        /// Hides every source's arrow toward this target and removes the whole group.
        /// </summary>
        public void HideArrow(Point to, bool immediately) {

            if (this.directionVisualizers.ContainsKey(to) == false) return;

            var list = this.directionVisualizers[to];

            foreach(var kv in list) {

                // Hide
                kv.Value.HideArrow(immediately);

            }

            this.directionVisualizers.Remove(to);

        }

        /// <summary>
        /// Removes one source's arrow; the group for the target stays, even if it is now empty.
        /// </summary>
        public void HideArrow(Point from, Point to, bool immediately) {

            if (this.directionVisualizers.ContainsKey(to) == false) return;

            var list = this.directionVisualizers[to];
            if (list.ContainsKey(from) == false) return;

            var visual = list[from];

            // Hide
            visual.HideArrow(immediately);

            list.Remove(from);

        }

        /// <summary>
        /// No animation is spawned when both points belong to the same cave group. Each animated
        /// arrow is spawned anew and stored in no dictionary, so the HideArrow overloads do not
        /// reach it.
        /// </summary>
        public void ShowArrowAnimation(Point from, Point to) {

            if (from == to) return;

            // check same cave connection
            var pFrom = from.info as PointInfo;
            var pTo = to.info as PointInfo;
            if (pFrom != null &&
                pTo != null &&
                pFrom.cave != null &&
                pFrom.cave == pTo.cave) {

                return;

            }

            var visual = this.SpawnArrow();
            visual.ShowArrowAnimated(from, to);

        }

        #region Single Selector
        /// <summary>
        /// The selector moved by SetSelectorPosition and ShowSelector(Vector2); it can also be
        /// stored in currentSelectedObjects, and hide paths check for that so they don't recycle
        /// it.
        /// </summary>
        [NonSerialized]
        private BRINOLIO.UI.Gameplay.Selection.SelectionComponent selection;
        /// <summary>
        /// Pool template (root.selection); it is kept inactive, and every visible selector is
        /// spawned from it.
        /// </summary>
        [NonSerialized]
        private BRINOLIO.UI.Gameplay.Selection.SelectionComponent selectionSource;
        [NonSerialized]
        private DirectionVisualizerComponent directionVisualizerSource;

        /// <summary>
        /// Unloads and recycles any existing single selector before spawning a new one that blinks
        /// and rotates.
        /// </summary>
        private void CreateSingleSelector() {

            if (this.selection != null) {

                this.selection.Unload();
                this.selection.Recycle();

            }
            this.selection = this.selectionSource.Spawn();
            this.selection.SetTransformAs(this.root.selection);
            this.selection.StartBlink();
            this.selection.StartRotation();

        }

        /// <summary>
        /// If a single selector exists it returns true without moving it. Otherwise it positions
        /// one at originPoint and returns true, even when touch input makes SetSelectorPosition do
        /// nothing; it returns false only when there is no selector and originPoint is null.
        /// </summary>
        public bool CheckAndCreateSelector(PointInfo originPoint) {

            if (this.selection != null) return true;
            if (originPoint == null) return false;

            this.SetSelectorPosition(originPoint.GetPosition());
            return true;

        }

        /// <summary>
        /// When per-object selectors exist, all of them are dropped except the single selector. A
        /// missing selector is created with fade and bounce, an inactive one is shown, and in every
        /// case the anchored position is set at the end.
        /// </summary>
        public void SetSelectorPosition(Vector2 position) {

            if (this.needInSelector == false) return;

            if (this.currentSelectedObjects.Count > 0) {

                this.excludeSelectionComponents.Clear();
                this.excludeSelectionComponents.Add(this.selection);

                this.HideSelector(null, this.excludeSelectionComponents);

            }

            var animationTime = 0.5f;
            if (this.selection == null) {

                this.CreateSingleSelector();
                this.selection.rectTransform.anchoredPosition = position;

                this.selection.gameObject.SetActive(true);
                TweenerGlobal.instance.addTweenAlpha(this.selection.canvasGroup, 0.5f, 1f);
                // Grows to the selector's own scale over 0.5 s with a bounce ease.
                TweenerGlobal.instance.addTweenScaleXY(this.selection.rectTransform, animationTime, Vector3.one * this.selection.scale).ease(Ease.OutBounce);
                this.selection.SetColor(battle.players.me.GetSelectionColor());

                this.ShowSelector(position);

            } else if (this.selection.gameObject.activeSelf == false) {

                this.ShowSelector(position);

            }

            this.selection.rectTransform.anchoredPosition = position;

        }

        /// <summary>
        /// Returns null on touch input. Otherwise it drops every per-object selector, creates the
        /// single selector if needed, and starts a 0.5 s fade-in tagged with the selector and the
        /// current battle. onComplete runs right away, not when the fade ends.
        /// </summary>
        public BRINOLIO.UI.Gameplay.Selection.SelectionComponent ShowSelector(Vector2 pos, System.Action onComplete = null) {

            if (this.needInSelector == false) return null;
            this.HideSelector(null, null);

            if (this.selection == null) {

                this.CreateSingleSelector();

            }
            this.selection.rectTransform.anchoredPosition = pos;

            this.selection.gameObject.SetActive(true);
            TweenerGlobal.instance.addTweenAlpha(this.selection.canvasGroup, 0.5f, 1f).tag(this.selection, Battle.current);
            if (onComplete != null) onComplete();

            this.selection.SetColor(battle.players.me.GetSelectionColor());
            this.selection.StartRotation();
            return this.selection;

        }

        /// <summary>
        /// An object that is already selected only gets the callback. Otherwise the single selector
        /// is moved onto the object and recorded under it; on touch input nothing is recorded.
        /// </summary>
        public void ShowSelector(SceneObject obj, System.Action<SceneObject> onComplete = null) {

            if (this.currentSelectedObjects.ContainsKey(obj) == true) {

                if (onComplete != null) onComplete(obj);
                return;

            }

            var selector = this.ShowSelector(obj.GetPosition(), onComplete: () => {

                if (onComplete != null) onComplete(obj);

            });
            if (selector == null) return;

            this.currentSelectedObjects[obj] = selector;

        }

        /// <summary>
        /// Drops per-object selectors first, then hides the single selector, faded unless
        /// immediately is set.
        /// </summary>
        public void HideSelector(bool immediately = false) {

            this.HideSelector(null, null);
            this.HideSingleSelector(immediately);

        }

        /// <summary>
        /// Does nothing when there is no selector or it is already inactive. When immediate, it
        /// shrinks to zero and deactivates at once; otherwise it stops the selector's tweens, then
        /// fades and shrinks it over 0.5 s and deactivates it when the scale tween completes.
        /// </summary>
        public void HideSingleSelector(bool immediately = false) {

            if (this.selection == null || this.selection.gameObject == null || this.selection.gameObject.activeSelf == false) return;

            if (immediately == true) {

                this.selection.rectTransform.localScale = new Vector3(0f, 0f, 1f);
                this.selection.gameObject.SetActive(false);

            } else {

                TweenerGlobal.instance.removeTweens(this.selection);
                TweenerGlobal.instance.addTweenAlpha(this.selection.canvasGroup, 0.5f, 0f).tag(this.selection, Battle.current);
                TweenerGlobal.instance.addTweenScaleXY(this.selection.rectTransform, 0.5f, Vector3.zero).tag(this.selection, Battle.current).ease(Ease.OutBounce).onComplete(() => {

                    if (this.selection != null && this.selection.gameObject != null) this.selection.gameObject.SetActive(false);

                });

            }

        }

        /// <summary>
        /// Hides the single selector immediately unless it is serving as a per-object selector,
        /// then, except on touch input, updates the selectors to match objects: ones for unlisted
        /// objects are hidden, and new ones take the owner's selection colour and fade in at the
        /// object.
        /// </summary>
        public void ShowSelector(List<SceneObject> objects) {

            if (this.currentSelectedObjects.Values.Contains(this.selection) == false) {

                this.HideSingleSelector(immediately: true);

            }

            this.tmpObjectsToHide.Clear();
            if (this.needInSelector == false) return;

            foreach (var kv in this.currentSelectedObjects) {

                var obj = kv.Key;
                if (objects.Contains(obj) == false) this.tmpObjectsToHide.Add(obj);

            }
            this.HideSelector(this.tmpObjectsToHide);

            this.tmpObjectsToShow.Clear();
            for (int i = 0; i < objects.Count; ++i) {

                var obj = objects[i];
                if (this.currentSelectedObjects.ContainsKey(obj) == false) this.tmpObjectsToShow.Add(obj);

            }

            for (int i = 0; i < this.tmpObjectsToShow.Count; ++i) {

                var obj = this.tmpObjectsToShow[i];
                // needInSelector was checked above and createNew is true, so a selector is found
                // or spawned here and the result is not null.
                var instance = this.InvalidateSelection(obj, true);

                instance.SetColor(obj.info.GetOwner().GetSelectionColor());
                instance.rectTransform.anchoredPosition = obj.GetPosition();
                instance.Show(immediately: false);

            }
            this.tmpObjectsToShow.Clear();

        }

        /// <summary>
        /// With objects null, hides every selector not in exclude, yet clears the whole dictionary,
        /// including the excluded entries. With a list, only those objects' selectors are hidden
        /// and removed. A selector is recycled after its hide only if it is not the single
        /// selector.
        /// </summary>
        public void HideSelector(List<SceneObject> objects, List<SelectionComponent> exclude = null) {

            if (objects == null) {

                foreach (var kv in this.currentSelectedObjects) {

                    if (exclude != null && exclude.Contains(kv.Value) == true) continue;

                    var hidden = kv.Value;
                    // The flag is worked out now, because the hide callback runs later, when the
                    // selection field may refer to a different selector.
                    var recycle = (hidden != this.selection);
                    hidden.Hide(() => {

                        if (recycle == true) hidden.Recycle();

                    });

                }
                this.currentSelectedObjects.Clear();

                return;

            }

            foreach (var obj in objects) {

                BRINOLIO.UI.Gameplay.Selection.SelectionComponent instance = this.InvalidateSelection(obj, createNew: false);
                if (instance == null) continue;

                var recycle = (instance != this.selection);
                instance.Hide(() => {

                    if (recycle == true) instance.Recycle();

                });
                this.currentSelectedObjects.Remove(obj);

            }

        }

        /// <summary>
        /// Per-object selectors keyed by scene object; an entry may hold the single selector set by
        /// ShowSelector(SceneObject, ...).
        /// </summary>
        private readonly Dictionary<SceneObject, BRINOLIO.UI.Gameplay.Selection.SelectionComponent> currentSelectedObjects = new Dictionary<SceneObject, SelectionComponent>();
        private readonly List<SceneObject> tmpObjectsToHide = new List<SceneObject>();
        private readonly List<SceneObject> tmpObjectsToShow = new List<SceneObject>();

        private readonly List<BRINOLIO.UI.Gameplay.Selection.SelectionComponent> excludeSelectionComponents = new List<BRINOLIO.UI.Gameplay.Selection.SelectionComponent>();

        /// <summary>
        /// Returns the object's existing selector. If there is none and createNew is set, it spawns
        /// one that blinks, rotates with the object and is registered; otherwise it returns null,
        /// as it also does on touch input.
        /// </summary>
        private BRINOLIO.UI.Gameplay.Selection.SelectionComponent InvalidateSelection(SceneObject obj, bool createNew = true) {

            if (this.needInSelector == false) return null;

            BRINOLIO.UI.Gameplay.Selection.SelectionComponent instance;
            if (this.currentSelectedObjects.TryGetValue(obj, out instance) == false) {

                if (createNew == true) {

                    instance = this.selectionSource.Spawn();
                    instance.SetTransformAs(this.selectionSource);
                    instance.StartBlink();
                    instance.StartRotation(obj);
                    this.currentSelectedObjects.Add(obj, instance);

                }

            }

            return instance;

        }
        #endregion

        /// <summary>
        /// If the centre lies within the rect's x span or y span, the test is whether the rect,
        /// grown by radius on every side, contains the centre. Otherwise the test is whether any
        /// corner is within radius. Example: rect (0,0)-(10,10) with radius 2 and centre (5,11)
        /// passes the grown-rect test; centre (11,11) passes because corner (10,10) is at squared
        /// distance 2, which is at most 4.
        /// </summary>
        public static bool IsCircleAndRectIntersecting(Vector2 circlePosition, float radius, Rect rect) {

            if ((circlePosition.x >= rect.xMin && circlePosition.x <= rect.xMax) || 
                (circlePosition.y >= rect.yMin && circlePosition.y <= rect.yMax)) {

                var expanded = new Rect(rect);
                expanded.size = rect.size + new Vector2(2f * radius, 2f * radius);
                expanded.center = rect.center;
                return expanded.Contains(circlePosition);

            }

            aabbTestPoints[0] = new Vector2(rect.xMin, rect.yMin);
            aabbTestPoints[1] = new Vector2(rect.xMin, rect.yMax);
            aabbTestPoints[2] = new Vector2(rect.xMax, rect.yMin);
            aabbTestPoints[3] = new Vector2(rect.xMax, rect.yMax);

            var sqrRadius = radius * radius;
            for (int i = 0; i < aabbTestPoints.Length; ++i) {

                var dist = (circlePosition - aabbTestPoints[i]).sqrMagnitude;
                if (dist <= sqrRadius) return true;

            }

            return false;    

        }

        /// <summary>
        /// Static buffer holding the four corners, reused by every call and shared by all
        /// instances.
        /// </summary>
        private static readonly Vector2[] aabbTestPoints = new Vector2[4];

        /// <summary>
        /// Compares squared distances to each in-map point's base module position; a negative
        /// maxRadius means no limit. The predicate is evaluated only for points closer than the
        /// best so far, and the result is null when nothing qualifies.
        /// </summary>
        public PointInfo GetNearestPointInfo(Vector2 position, float maxRadius, Func<PointInfo, bool> predicate = null) {

            var maxSqrRadius = maxRadius >= 0f ? (maxRadius * maxRadius) : -1f;

            PointInfo point = null;
            float dist = float.MaxValue;

            foreach (var p in this.points) {

                var currentDist = (p.baseModule.GetPosition() - position).sqrMagnitude;
                if (currentDist < dist) {

                    if (maxSqrRadius < 0f || currentDist <= maxSqrRadius) {

                        if (predicate == null || predicate(p) == true) {
                            dist = currentDist;
                            point = p;
                        }

                    }

                }

            }

            return point;

        }

        /// <summary>
        /// Unlike the overload above, this one applies the predicate to every point before
        /// measuring distance.
        /// </summary>
        public PointInfo GetNearestPointInfo(Vector2 position, float maxRadius, List<PointInfo> allOtherPoints, Func<PointInfo, bool> predicate = null) {

            var maxSqrRadius = maxRadius >= 0f ? (maxRadius * maxRadius) : -1f;

            PointInfo point = null;
            float dist = float.MaxValue;
            for (int i = 0; i < this.points.Count; ++i) {

                var p = this.points[i];
                if (predicate != null && predicate(p) == false) continue;
                var currentDist = (p.baseModule.GetPosition() - position).sqrMagnitude;
                if (currentDist < dist) {

                    if (maxSqrRadius < 0f || currentDist <= maxSqrRadius) {

                        dist = currentDist;
                        point = p;

                    }

                }

            }

            return point;

        }

        /// <summary>
        /// The query is lazy, so it reads the points list as it is when the result is enumerated,
        /// not when this method is called.
        /// </summary>
        public IEnumerable<Point> GetPointsInRect(Rect rect, Func<Point, bool> predicate = null) {

            var points = this.points.Where(x => this.IsPointInRect(rect, x)).Select(x => x.viewController);

            return predicate != null ? points.Where(predicate) : points;

        }

        /// <summary>
        /// Treats the point as a circle with radius clickNearestThreshold, moved down by
        /// pointClickShifting, and tests it against the rect.
        /// </summary>
        public bool IsPointInRect(Rect rect, PointInfo point) {

            var pos = point.GetPosition();
            var radius = battle.parameters.input.clickNearestThreshold;
            var shift = battle.parameters.input.pointClickShifting;
            pos -= new Vector2(x: 0f, y: shift);

            return Module.IsCircleAndRectIntersecting(pos, radius, rect);

        }

        /// <summary>
        /// Same search as GetNearestPointInfo, but it uses view controller positions and hands the
        /// predicate the view controller.
        /// </summary>
        public Point GetNearestPoint(Vector2 position, float maxRadius, Func<SceneObject, bool> predicate = null) {

            var maxSqrRadius = maxRadius >= 0f ? (maxRadius * maxRadius) : -1f;

            Point point = null;
            float dist = float.MaxValue;
            for (int i = 0; i < this.points.Count; ++i) {

                var p = this.points[i];
                var currentDist = (p.viewController.GetPosition() - position).sqrMagnitude;
                if (currentDist < dist) {

                    if (maxSqrRadius < 0f || currentDist <= maxSqrRadius) {

                        if (predicate == null || predicate(p.viewController) == true) {

                            dist = currentDist;
                            point = p.viewController;

                        }

                    }

                }

            }

            return point;

        }



        /// <summary>
        /// Each in-map point counts as the floor of its value, with a minimum of 100, and the total
        /// is doubled. Example: values 40.9 and 250.3 give 100 + 250 = 350, so the limit is 700.
        /// </summary>
        public int GetPointsLimit() {

            var count = 0;
            foreach (var point in this.points) {

                var value = Mathf.FloorToInt(point.GetValue());
                count += (value < 100 ? 100 : value);
                
            }
            return (count * 2);

        }

        public bool IsAnyPoint(Func<PointInfo, bool> predicate) {

            return this.points.Any(predicate);

        }

        public int GetPointsCount(Func<PointInfo, bool> predicate = null) {

            if (predicate == null) return this.points.Count;

            return this.points.Count(predicate);

        }

        /// <summary>
        /// With no predicate this returns the module's own live list, so changes made by the caller
        /// change towers; a predicate gives a new list.
        /// </summary>
        public List<PointInfo> GetTowers(Func<PointInfo, bool> predicate = null) {

            if (predicate == null) return this.towers;

            return this.towers.Where(predicate).ToList();

        }

        /// <summary>
        /// Same rule as GetTowers: the live smithies list without a predicate, a new list with one.
        /// </summary>
        public List<PointInfo> GetSmithies(Func<PointInfo, bool> predicate = null) {

            if (predicate == null) return this.smithies;

            return this.smithies.Where(predicate).ToList();

        }

        /// <summary>
        /// Without a predicate this returns the live points list; with one, a lazy query over it.
        /// </summary>
        public IEnumerable<PointInfo> GetFilteredPoints(Func<PointInfo, bool> predicate = null) {

            if (predicate == null) return this.points;

            return this.points.Where(predicate);

        }

        /// <summary>
        /// The shared counter starts at 2 and each loader calls completedCallback once, so callback
        /// runs only after both have finished. Each loader starts its coroutine only if the root
        /// object is active in the hierarchy.
        /// </summary>
        public void LoadMap(MapBaseInfo map, System.Action callback) {

            int counter = 2;

            System.Action completedCallback = () => {

                counter --;
                if (counter == 0) callback();

            };
            
            this.LoadPoints(map.GetPoints(), completedCallback);
            this.LoadDestructibleObjects(map.GetDestructibleObjects(), completedCallback);

        }

        private void LoadPoints(List<BRINOLIO.Database.Map.MapPointsModule.PointInfo> points, System.Action callback) {

            if (this.root.gameObject.activeInHierarchy == false) return;

            this.root.StartCoroutine(this.LoadPoints_YIELD(points, callback));

        }

        private void LoadDestructibleObjects(List<BRINOLIO.Database.Map.MapDestructibleObjectsModule.DestructibleObjectInfo> objects, System.Action callback) {

            if (this.root.gameObject.activeInHierarchy == false) return;

            this.root.StartCoroutine(this.LoadDestructibleObjects_YIELD(objects, callback));

        }

        /// <summary>
        /// Recycles the previous objects, then looks up building info for each distinct object
        /// type, skipping types the database lacks. It waits frame by frame until each building
        /// info reports loaded, then spawns one object per map entry whose type has info. The map
        /// position i becomes the object's index, so skipped entries leave gaps.
        /// </summary>
        private System.Collections.Generic.IEnumerator<byte> LoadDestructibleObjects_YIELD(List<BRINOLIO.Database.Map.MapDestructibleObjectsModule.DestructibleObjectInfo> objects, System.Action callback) {

            var root = this.root.layers.points;

            var source = DatabaseManager.GetSource<DestructibleObject>(db => db.destructibleObjectSource);
            int i;
            DestructibleObjectInfo o;

            for (i = 0; i < this.destructibleObjects.Count; ++i) {

                o = this.destructibleObjects[i];
                var viewController = o.viewController;
                this.root.UnregisterSubComponent(viewController);
                viewController.Recycle();

            }
            this.destructibleObjects.Clear();

            battle.currentState.destructibleObjects.Allocate(objects.Count);
            var destructionBuildingsInfo = new System.Collections.Generic.Dictionary<DestructibleObjectInfo.Type, DestructionObjectBuildingInfo>();
            for (i = 0; i < objects.Count; ++i) {

                var info = objects[i];
                if (destructionBuildingsInfo.ContainsKey(info.objectType) == true) continue;

                var buildingInfo = DatabaseManager.GetFilteredFirst<DestructionObjectBuildingInfo>(x => x.type == info.objectType);
                if (buildingInfo == null) {

                    continue;

                }

                destructionBuildingsInfo[info.objectType] = buildingInfo;

            }

            foreach (var info in destructionBuildingsInfo.Values) {

                bool loaded = false;
                info.OnLoad(() => {

                    loaded = true;

                });

                while (loaded == false) {

                    // Used as a Unity coroutine, so each yield waits one frame before OnLoad
                    // completion is checked again.
                    yield return 0;

                }

            }

            for (i = 0; i < objects.Count; ++i) {

                var info = objects[i];

                if (destructionBuildingsInfo.TryGetValue(info.objectType, out var buildingInfo) == false ||
                    buildingInfo == null) {

                    continue;

                }

                var item = source.Spawn();
                item.SetParent(root, worldPositionStays: false, setAsFirstSibling: true);
                item.SetTransformAs();

                var objInfo = new DestructibleObjectInfo(i, item, info, buildingInfo);
                this.root.RegisterSubComponent(item);
                this.destructibleObjects.Add(objInfo);

                // One loading iteration per spawned object, reported alongside the iterations
                // registered in LoadPoints_YIELD.
                this.LoadingCompleteIteration();

            }
            
            callback();

        }

        /// <summary>
        /// Two frames per map point, matching the count * 2 iterations that LoadPoints_YIELD
        /// registers.
        /// </summary>
        public override int GetLoadingFrames() {

            return battle.map.GetPoints().Count * 2;

        }

        /// <summary>
        /// Recycles the old point views and clears every point list, then creates caves, spawns and
        /// sorts views into in-map and outmap lists, and initialises them in a second pass. It
        /// waits one frame before calling back.
        /// </summary>
        private System.Collections.Generic.IEnumerator<byte> LoadPoints_YIELD(List<BRINOLIO.Database.Map.MapPointsModule.PointInfo> points, System.Action callback) {
            
            var root = this.root.layers.points;

            var source = DatabaseManager.GetSource<Point>(db => db.pointSource);

            foreach (var point in this.points) {

                this.root.UnregisterSubComponent(point.viewController);
                point.viewController.hud.RecyclePrepare();
                point.viewController.hud.Recycle();
                point.viewController.Recycle();

            }
            this.points.Clear();
            this.outmapPoints.Clear();
            this.towers.Clear();
            this.smithies.Clear();
            battle.towers.Clean();

            var count = points.Count;
            battle.currentState.points.Allocate(count);

            var allCount = count * 2;
            this.LoadingRegisterIterations(allCount);
            // Outside editor mode, map entries at or after this index become outmap points; a
            // negative value disables the split.
            var outmapPointIndex = Battle.current.map.environment.outmapUnits.sourcePointsIndexFrom;
            var isEditor = Battle.current.HasMode(Battle.Mode.Editor);

            // Collects the distinct group ids of points that start as caves. Example: groups 7, 3,
            // 7 give two CaveGroups, numbered 0 and 1 in the HashSet's enumeration order.
            var caveIndexes = new HashSet<int>();
            this.caves.Clear();
            for (int i = 0; i < points.Count; i++) {

                var pointInfo = points[i];
                if (pointInfo.caveGroup < 0 || pointInfo.startType != PointInfo.Type.Cave) continue;
                caveIndexes.Add(pointInfo.caveGroup);

            }

            battle.currentState.points.AllocateCaves(caveIndexes.Count);
            var caveIdx = 0;
            foreach(var caveIndex in caveIndexes) {

                var cave = new CaveGroup(caveIdx, caveIndex);
                this.caves[caveIndex] = cave;
                ++caveIdx;

            }
            
            for (int i = 0; i < count; i++) {

                var info = points[i];
                var viewController = source.Spawn();
                viewController.SetParent(root, worldPositionStays: false, setAsFirstSibling: true);
                viewController.SetTransformAs();

                // The point's index is its position in the map list, which is the key CreateCache
                // maps from.
                var pointInfo = new PointInfo(i, viewController, info, this.root.layers.hud);

                if (info.caveGroup >= 0 && pointInfo.baseModule.type == PointInfo.Type.Cave) {

                    pointInfo.SetCave(this.caves[info.caveGroup]);

                }

                if (pointInfo.baseModule.type == PointInfo.Type.Graveyard) {

                    this.graveyard = pointInfo;

                }

                if (pointInfo.baseModule.type == PointInfo.Type.Tower) this.towers.Add(pointInfo);
                else if (pointInfo.baseModule.type == PointInfo.Type.Smithy) this.smithies.Add(pointInfo);

                // Keeps towers and smithies in step when a point's type changes after loading.
                pointInfo.baseModule.onTypeChanged.AddListener((p, newType) => {

                    if (newType == PointInfo.Type.Tower) {

                        if (this.towers.Contains(p) == false) {

                            this.towers.Add(p);

                        }

                    } else {

                        this.towers.Remove(p);

                    }

                    if (newType == PointInfo.Type.Smithy) {

                        if (this.smithies.Contains(p) == false) {

                            this.smithies.Add(p);

                        }

                    } else {

                        this.smithies.Remove(p);

                    }

                });
                this.root.RegisterSubComponent(viewController);

                var hasOutpoint = (isEditor == false && outmapPointIndex >= 0 && i >= outmapPointIndex);
                if (hasOutpoint == true) {
                    
                    pointInfo.isOutmap = true;
                    this.outmapPoints.Add(pointInfo);

                } else {

                    this.points.Add(pointInfo);

                }
                // First of the two iterations each point reports; the second is in the Init loop
                // below.
                this.LoadingCompleteIteration();

            }

            // Outmap points are a tail of the map list, so position i in this.points is also map
            // entry i. Only in-map points get full Init and network registration.
            for (int i = 0; i < this.points.Count; i++) {

                var pointInfo = this.points[i];
                var info = points[i];

                pointInfo.Init(info, this.root.layers.hud);
                pointInfo.RegisterNetworkObject(NetworkGroup.Points);
                this.LoadingCompleteIteration();

            }

            for (int i = 0; i < this.outmapPoints.Count; ++i) {
                
                // Outmap points get InitOutmap only and are not registered as network objects
                // here.
                this.outmapPoints[i].InitOutmap();

            }
            
            yield return 0;

            callback();

        }

        /// <summary>
        /// Every destructible object is told about the change. If the local player has just lost
        /// the point the current arrow starts from, the arrow fades out and that point's drag is
        /// reset.
        /// </summary>
        public void OnOwnerChanged(PointInfo pointInfo, Player oldOwner, Player newOwner) {

            for (int i = 0; i < this.destructibleObjects.Count; ++i) {

                this.destructibleObjects[i].OnOwnerChanged(pointInfo, oldOwner, newOwner);

            }

            if (this.currentDirectionVisualizer == null || oldOwner != this.battle.players.me) return;
            if (this.currentDirectionVisualizer.pointFrom != pointInfo.viewController) return;

            this.HideArrow(immediately: false);
            this.battle.input.ResetDrag(pointInfo.viewController);

        }

        /// <summary>
        /// Clears towers, restarts points and destructible objects, then hides the target-grouped,
        /// single and custom arrows immediately; the custom ones are already gone when
        /// HideCustomArrows runs.
        /// </summary>
        public override void OnRestart() {

            base.OnRestart();

            this.battle.towers.Clean();
            this.OnRestartPoints();

            this.HideArrow(immediately: true);
            this.HideCustomArrows(immediately: false);

        }

        /// <summary>
        /// Only in-map points restart; destructible objects are reset.
        /// </summary>
        private void OnRestartPoints() {

            for (int i = 0; i < this.points.Count; ++i) {

                this.points[i].OnRestart();

            }

            for(int i = 0; i < this.destructibleObjects.Count; ++i) {

                this.destructibleObjects[i].Reset();

            }
            
        }

        /// <summary>
        /// Returns the first PointsPlague modificator among the skill's data items, scanning in
        /// order. Only a found result is cached, so a skill with none is scanned again on every
        /// call and gives null.
        /// </summary>
        public PointsPlague GetPlagueInfo(SkillItem skillItem) {

            PointsPlague plague = null;
            if (this.plagueData.TryGetValue(skillItem, out plague) == true) {

                return plague;

            }

            for (int i = 0; i < skillItem.skillData.items.Length; ++i) {

                var skillDataElement = skillItem.skillData.items[i];
                for (int j = 0; j < skillDataElement.modificators.Length; ++j) {

                    var data = skillDataElement.modificators[j] as PointsPlague;
                    if (data == null) continue;

                    this.plagueData[skillItem] = data;
                    return data;

                }

            }

            return null;

        }

    }

}
