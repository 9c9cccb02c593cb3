/*
 * Editor panel for the map's destructible objects, each shown in a list as a draggable control
 * point. The user adds, removes, retypes and changes the hp of objects through the nested Selected
 * panel. After every list rebuild the gameplay is reset and reloaded from the map so the two stay
 * in step. Dragging moves the map data, the gameplay view and the control point together, and
 * ending a drag or adding an object recomputes which routes cross the object's rectangle. The map
 * list, the gameplay list and the UI list are all addressed by the same index, and OnGUI draws
 * object outlines and, when toggled on, cached route lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.MapEditor;
using Math = BRINOLIO.Math;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.EditorTools.EditorHUD;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.EditorTools.Components {
    public class DestructibleObjectsComponent : WindowComponent {
        
        [Serializable]
        public class Selected {

            private PopupComponent type;
            private InputFieldComponent hp;
            private ButtonComponent apply;
            private ToggleComponent appltyTowerDamageChecker;
            public LinkerComponent typeLink;
            public LinkerComponent hpLink;
            public LinkerComponent applyTowerDamage;
            public LinkerComponent applyLink;

            private DestructibleObjectsComponent root;
            private MapDestructibleObjectsModule.DestructibleObjectInfo info;

            public void Init(DestructibleObjectsComponent root, Battle battle) {
                this.root = root;

                this.typeLink.Get(ref this.type);
                this.applyTowerDamage.Get(ref this.appltyTowerDamageChecker);

                this.type.SetCallback(this.OnTypeChanged);
                // Popup items are the enum's values in ascending numeric order, labelled with
                // their names. GetTypeByIndex and Show treat a popup index as the enum's numeric
                // value, so index i must equal value i.
                var types = typeof(DestructibleObjectInfo.Type).GetEnumValues().Cast<DestructibleObjectInfo.Type>().ToList();
                this.type.SetItems<ButtonComponent>(types.Count, (button, index) => {
                    var type = types[index].ToString();
                    button.SetText(type);
                });
                
                this.hpLink.Get(ref this.hp);

                this.applyLink.Get(ref this.apply);
                this.apply.SetText("Apply");
                // Apply is the only commit point for type and hp; the tower-damage toggle writes
                // straight into info when it changes.
                this.apply.SetCallback(() => { this.SetDirty(); });

                this.appltyTowerDamageChecker.AddItem<ToggleItemComponent>(true).SetText("Ignore towers damage");
                this.appltyTowerDamageChecker.SetCallback(this.OnApplyTowersDamageChanged);
            }

            static DestructibleObjectInfo.Type GetTypeByIndex(int idx)
            {
                return (DestructibleObjectInfo.Type) idx;
            }

            void OnTypeChanged() {
            }

            /// <summary>
            /// Keeps info so that later edits write into that entry, then copies its hp, type and
            /// ignore flag into the widgets.
            /// </summary>
            public void Show(MapDestructibleObjectsModule module, MapDestructibleObjectsModule.DestructibleObjectInfo info, int index) {
                this.info = info;

                this.hp.SetText(this.info.hp.ToString());
                
                this.type.Select((int)this.info.objectType, true);
                this.appltyTowerDamageChecker.Select(0, this.info.ignoreTowersDamage);
            }

            public void SetDirty() {
                this.info.objectType = GetTypeByIndex(this.type.GetSelectedIndex());

                var hpStr = this.hp.GetText();
                // Text that does not parse is ignored and the previous hp stays, e.g. "12a" leaves
                // hp unchanged while "150" sets it to 150.
                if (int.TryParse(hpStr, out var hp)) {
                    this.info.hp = hp;
                }

                // Rebuilding recreates the control points and reloads gameplay, so the same index
                // is selected again to restore the highlight and refill this panel.
                this.root.RefreshItems();
                this.root.Select(this.root.list.GetItem<ButtonComponent>(this.root.selectedIndex));
            }

            void OnApplyTowersDamageChanged(bool value)
            {
                this.info.ignoreTowersDamage = value;
            }

        }

        private Battle battle;
        private Action onChanged;
        public ButtonComponent addNew;
        public ButtonComponent removeCurrent;
        public ButtonComponent showHidePaths;
        public ListComponent list;
        public ControlPointComponent objectPointSource;
        /// <summary>
        /// Flipped by ShowHidePaths; DrawPaths draws only while this is true and the path cache
        /// exists.
        /// </summary>
        private bool arePathsShown = false;
        public DestructibleObjectsComponent.Selected selected = new DestructibleObjectsComponent.Selected();
        /// <summary>
        /// -1 means nothing is selected. The remove button is enabled only when Select sets a
        /// non-negative value.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// Holds the Selected panel's widgets; Select shows it and Deselect hides it.
        /// </summary>
        public GameObject selectedContainer;

        public DestructibleObjectsComponent() : base() { }

        /// <summary>
        /// Must be called before the panel is shown, because RefreshItems and the drawing code read
        /// battle.
        /// </summary>
        public void Init(Battle battle, Action onChanged = null) {
            this.battle = battle;
            this.onChanged = onChanged;
            this.selected.Init(this, battle);
        }

        /// <summary>
        /// Every show starts with no selection and a list rebuilt from the current map.
        /// </summary>
        public override void OnShowBegin() {
            base.OnShowBegin();
            Deselect();
            RefreshItems();
        }

        public override void OnHideBegin() {
            base.OnHideBegin();
            Deselect();
            // Clearing the list and dropping the path cache leaves nothing for DrawPaths until
            // InitPathPoints runs again.
            list.Clear();
            guiPathPoints = null;
        }

        private void Deselect() {
            selectedIndex = -1;
            selectedContainer.SetActive(false);
        }

        public void AddObject() {
            // New objects start at the origin with 100 hp, radius 80 and type Wall1.
            var newObj = new MapDestructibleObjectsModule.DestructibleObjectInfo() {
                position = Vector2.zero,
                hp = 100,
                radius = 80f,
                objectType = DestructibleObjectInfo.Type.Wall1,
            };
            battle.map.AddDestructibleObject(newObj);
            // RefreshItems reloads gameplay from the map first, so the gameplay entry that
            // CheckClosedRoutes looks up for the new object can exist; the route check then runs
            // on the list's last entry.
            this.RefreshItems();
            var destructibleObjects = battle.map.GetDestructibleObjects();
            this.CheckClosedRoutes(destructibleObjects.Count - 1);
        }

        public void RemoveObject() {
            // The selection is cleared before the rebuild so that no old index points into the
            // shorter list.
            battle.map.RemoveDestructibleObjectAt(selectedIndex);
            Deselect();
            RefreshItems();
        }

        private void RefreshItems() {
            this.addNew.SetEnabled();
            this.removeCurrent.SetDisabled();

            this.addNew.SetEnabled();
            this.removeCurrent.SetDisabled();
            
            this.showHidePaths.SetEnabled();
            
            var destructibleObjects = battle.map.GetDestructibleObjects();
            this.list.Clear();
            // Creates one control point per map object, placed at its map position and labelled
            // with its index. The index is stored on the item so the end-drag callback can report
            // it.
            this.list.SetItems<ControlPointComponent>(destructibleObjects.Count, (item, index) => {
                item.index = index;
                item.editable = true;
                // Snap steps come from the HUD screen that hosts this panel and are read again for
                // each item.
                item.grid = this.GetWindow<EditorHUDScreen>().gridSize;
                item.gridMain = this.GetWindow<EditorHUDScreen>().gridMainEvery;
                var newPos = destructibleObjects[index].position;
                var newVector3 = new Vector3(newPos.x, newPos.y, 0f);
                item.transform.localPosition = newVector3;
                item.SetText($"{index}");
                item.SetCallback(this.Select);
                item.onDrag = (component, delta, pointerId) => this.Drag(item, delta, pointerId);
                item.onEndDrag = (component, idx) => this.OnEndDrag(item.index);

            });

            // After the list is built, the network and gameplay are reset and the map is reloaded
            // so gameplay objects match the edited data; this happens on every rebuild, including
            // each Apply.
            MultiplayerManager.instance.ResetNetwork();
            battle.gameplay.Reset();
            battle.gameplay.LoadMap(battle.map, () => {
            });
        }

        /// <summary>
        /// Re-enables the previously selected button and disables the clicked one, so the disabled
        /// button marks the selection.
        /// </summary>
        public void Select(ButtonComponent button) {
            if (this.selectedIndex >= 0) {
                this.list.GetItem<ButtonComponent>(this.selectedIndex).SetEnabled();
            }

            button.SetDisabled();

            // The button's place in the list matches its map entry because RefreshItems creates
            // one item per object, in order.
            this.selectedIndex = this.list.GetIndexOf(button);

            this.removeCurrent.SetEnabledState(this.selectedIndex >= 0);

            this.selectedContainer.SetActive(true);
            selected.Show(this.battle.map.destructibleObjects, battle.map.GetDestructibleObjects()[this.selectedIndex], this.selectedIndex);
        }

        /// <summary>
        /// Adds the frame's pointer delta to the stored map position, e.g. (100,50) plus (3,-2)
        /// gives (103,48). It then reads the position back after the setter, so the view and the
        /// control point follow whatever value the map kept.
        /// </summary>
        public void Drag(ControlPointComponent button, Vector2 delta, int pointerId) {
            var index = list.GetIndexOf(button);
            var newPosition = battle.map.GetDestructibleObjects()[index].position;
            newPosition += delta;
            battle.map.SetDestructibleObjectPosition(index, newPosition);
            var position = battle.map.GetDestructibleObjects()[index].position;
            // Relies on the gameplay list having the same index order as the map list.
            battle.gameplay.destructibleObjects[index].viewController.SetPosition(position);
            Vector3 newVector3 = new Vector3(position.x, position.y, 0f);
            button.transform.localPosition = newVector3;
            
        }

        /// <summary>
        /// Runs when a drag ends: it notifies the owner, then recomputes closed routes only for the
        /// moved object.
        /// </summary>
        public void OnEndDrag(int index) {
            if (this.onChanged != null) {
                this.onChanged();
            }

            CheckClosedRoutes(index);
        }

        /// <summary>
        /// Rebuilds the target's closedRoutes from scratch. An out-of-range index, or an object
        /// with no gameplay counterpart, leaves them unchanged.
        /// </summary>
        private void CheckClosedRoutes(int selectedIdx) {
            if (selectedIdx < 0) {
                return;
            }

            var destructibleObjects = battle.map.GetDestructibleObjects();
            if (selectedIdx >= destructibleObjects.Count) {
                return;
            }

            var destructionObject = battle.gameplay.destructibleObjects
                .FirstOrDefault(x => x.index == selectedIdx);

            if (destructionObject == null) {
                return;
            }
            
            var target = destructibleObjects[selectedIdx];

            // The footprint is an axis-aligned rectangle of the gameplay object's width and
            // height, centred on the map position, e.g. 100x40 at (200,300) spans x 150 to 250 and
            // y 280 to 320.
            var objectRect = new Rect();
            objectRect.size = new Vector2(destructionObject.destructionObjectBuildingInfo.width, destructionObject.destructionObjectBuildingInfo.height);
            objectRect.center = target.position;

            var allRoutes = battle.routes.GetList();

            var objRoutes = new List<MapDestructibleObjectsModule.WayPair>();

            for(int i = 0; i < allRoutes.Count; i++) {

                var route = allRoutes[i];

                var points = route.spline.points;

                // A route is added at most once. Either its first point lies inside the rectangle,
                // or the first segment that ends inside or crosses it adds the route and stops the
                // scan.
                if (points.Length > 0 && objectRect.Contains(points[0])) {
                    objRoutes.Add(new MapDestructibleObjectsModule.WayPair() {
                        fromId = route.fromPointId,
                        toId = route.toPointId,
                    });
                    continue;
                }

                for(int p = 1; p < points.Length; p++) {

                    var line = new Math.Line2D(points[p - 1], points[p]);
                    if (objectRect.Contains(points[p]) || line.HasRectIntersection(objectRect) == true) {

                        objRoutes.Add(new MapDestructibleObjectsModule.WayPair() {
                            fromId = route.fromPointId,
                            toId = route.toPointId,
                        });
                        break;
                    }

                }

            }

            // The old array is replaced, so a moved object no longer lists routes it has left.
            target.closedRoutes = objRoutes.ToArray();

        }


        
        /// <summary>
        /// Scales each route's spline points by the gameplay scale, converts them with
        /// ScreenToGUIPoint and caches one polyline per route; DrawPaths only reads this cache.
        /// </summary>
        private void InitPathPoints() {

            if (guiPathPoints == null) {
                guiPathPoints = new List<List<Vector2>>();
            }
            guiPathPoints.Clear();            
           

            var sf = battle.GetRoot().GetGameplayScale();
            var windowBase = battle.GetRoot().GetWindow();
            var paths = battle.routes.GetList();
            for (int i = 0; i < paths.Count; i++) {
                var points = paths[i].spline.points;
                var line = points.Select(x => SplineVisualizer.ScreenToGUIPoint(x * sf, windowBase)).ToList();
                guiPathPoints.Add(line);
            }
        }


        private List<List<Vector2>> guiPathPoints;

        /// <summary>
        /// Unity calls this for every GUI event; object outlines are drawn first, then route lines.
        /// </summary>
        private void OnGUI() {
            DrawObjectRegions();
            DrawPaths();
        }

        private void DrawPaths() {

            if (arePathsShown == false) {
                return;
            }

            if (guiPathPoints == null) {
                return;
            }
           
            // Consecutive points are joined, so a route with n points draws n-1 segments and a
            // single-point route draws none.
            for (int i = 0; i < guiPathPoints.Count; i++) {
                var points = guiPathPoints[i];
                for (int j = 1; j < points.Count; j++) {
                    SplineVisualizer.GUILine.Draw(points[j - 1], points[j]);
                }
            }
        }



        /// <summary>
        /// Outlines each gameplay object's footprint. Half its width and height, times the gameplay
        /// scale, give the corner offsets, e.g. width 100 at scale 0.5 gives 25; the corners are
        /// then mapped to GUI space.
        /// </summary>
        private void DrawObjectRegions() {
            float scale = battle.GetRoot().GetGameplayScale();
            var destructibleObject = battle.gameplay.destructibleObjects;

            for (int i = 0; i < destructibleObject.Count; i++) {
                var entity = destructibleObject[i];
                float xIncr = (entity.destructionObjectBuildingInfo.width / 2.0f) * scale;
                float yIncr = (entity.destructionObjectBuildingInfo.height / 2.0f) * scale;
                var pos = entity.GetPosition() * scale;
                var topRight = pos + new Vector2(xIncr, yIncr);
                var bottomRight = pos + new Vector2(xIncr, -yIncr);
                var bottomLeft = pos + new Vector2(-xIncr, -yIncr);
                var topLeft = pos + new Vector2(-xIncr, yIncr);

                var windowBase = battle.GetRoot().GetWindow();

                topRight = SplineVisualizer.ScreenToGUIPoint(topRight, windowBase);
                bottomRight = SplineVisualizer.ScreenToGUIPoint(bottomRight, windowBase);
                bottomLeft = SplineVisualizer.ScreenToGUIPoint(bottomLeft, windowBase);
                topLeft = SplineVisualizer.ScreenToGUIPoint(topLeft, windowBase);

                // Visualizing range
                SplineVisualizer.GUILine.Draw(topRight, bottomRight);
                SplineVisualizer.GUILine.Draw(bottomRight, bottomLeft);
                SplineVisualizer.GUILine.Draw(bottomLeft, topLeft);
                SplineVisualizer.GUILine.Draw(topLeft, topRight);
            }
        }

        /// <summary>
        /// Turning paths on rebuilds the cache from the current routes; turning them off only
        /// clears the flag and keeps the cache.
        /// </summary>
        public void ShowHidePaths()
        {
            arePathsShown = !arePathsShown;
            if (arePathsShown == false) {
                return;
            }
            InitPathPoints();
        }

    }
}
