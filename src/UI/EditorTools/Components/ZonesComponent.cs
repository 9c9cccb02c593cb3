/*
 * Edits the battle map's polygon zones. Init prepares the Selected panel, OnShowBegin subscribes
 * to mouse-down and installs hotkeys, and a click picks the editor zone that contains the point.
 * Assigning the zone property shows or hides the Selected panel, which binds the matching ZoneInfo
 * from battle.map and writes zone-type bits and the slowdown value back to it. DrawComponents
 * rebuilds draggable handles from pooled templates: one centre handle that moves the whole zone
 * and one handle per vertex. The add and remove methods change the zone and then redraw, and
 * OnHideBegin undoes what showing set up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.Extensions;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using BRINOLIO.MapEditor;
using BRINOLIO.Database.Map;
using BRINOLIO.Tools;
using BRINOLIO.Gameplay.Modules;
using ZoneInfo = BRINOLIO.Database.Map.MapZonesModule.ZoneInfo;

namespace BRINOLIO.UI.EditorTools.Components
{
    using Input = UnityEngine.Input;
    public class ZonesComponent : WindowComponent
    {
        /// <summary>
        /// Side panel for the selected zone's settings. Its toggles and Apply button all act on the
        /// ZoneInfo last passed to Show, and they do nothing before Show has run.
        /// </summary>
        [System.Serializable]
        public class Selected
        {
            public LinkerComponent blindCheckerLink;
            public LinkerComponent slowdownCheckerLink;
            public LinkerComponent slowndownValueLink;
            public LinkerComponent toadValueLink;
            public LinkerComponent skillZoneValueLink1;
            public LinkerComponent skillZoneValueLink2;
            public LinkerComponent skillZoneValueLink3;
            public LinkerComponent skillZoneValueLink4;
            public LinkerComponent applyButtonLink;
            private ToggleComponent blindChecker;
            private ToggleComponent slowdownChecker;
            private ToggleComponent toadChecker;
            private ToggleComponent skillChecker1;
            private ToggleComponent skillChecker2;
            private ToggleComponent skillChecker3;
            private ToggleComponent skillChecker4;
            private InputFieldComponent slowndownValue;
            private ButtonComponent applyButton;
            private ZoneInfo info;
            private MapZonesModule module;
            /// <summary>
            /// Resolves each link into its typed component, gives each toggle one labelled item and
            /// binds the handlers. It must run before Show, which reads and selects these same
            /// components.
            /// </summary>
            public void Init(ZonesComponent root, BRINOLIO.Gameplay.Battle battle)
            {
                this.blindCheckerLink.Get<ToggleComponent>(out this.blindChecker);
                this.slowdownCheckerLink.Get<ToggleComponent>(out this.slowdownChecker);
                this.toadValueLink.Get<ToggleComponent>(out this.toadChecker);
                this.skillZoneValueLink1.Get<ToggleComponent>(out this.skillChecker1);
                this.skillZoneValueLink2.Get<ToggleComponent>(out this.skillChecker2);
                this.skillZoneValueLink3.Get<ToggleComponent>(out this.skillChecker3);
                this.skillZoneValueLink4.Get<ToggleComponent>(out this.skillChecker4);
                this.slowndownValueLink.Get<InputFieldComponent>(out this.slowndownValue);
                this.applyButtonLink.Get<ButtonComponent>(out this.applyButton);
                this.blindChecker.AddItem<ToggleItemComponent>(true).SetText("Blind");
                this.slowdownChecker.AddItem<ToggleItemComponent>(true).SetText("Slowdown");
                this.toadChecker.AddItem<ToggleItemComponent>(true).SetText("Toad");
                this.skillChecker1.AddItem<ToggleItemComponent>(true).SetText("SkillZone 1");
                this.skillChecker2.AddItem<ToggleItemComponent>(true).SetText("SkillZone 2");
                this.skillChecker3.AddItem<ToggleItemComponent>(true).SetText("SkillZone 3");
                this.skillChecker4.AddItem<ToggleItemComponent>(true).SetText("SkillZone 4");
                this.applyButton.SetText("Apply");
                this.blindChecker.SetCallback(this.OnBlindValueChanged);
                this.slowdownChecker.SetCallback(this.OnSlowdownValueChanged);
                this.toadChecker.SetCallback(this.OnToadValueChanged);
                this.skillChecker1.SetCallback(this.OnSkillZone1ValueChanged);
                this.skillChecker2.SetCallback(this.OnSkillZone2ValueChanged);
                this.skillChecker3.SetCallback(this.OnSkillZone3ValueChanged);
                this.skillChecker4.SetCallback(this.OnSkillZone4ValueChanged);
                this.applyButton.SetCallback(this.SetDirty);
            }
            /// <summary>
            /// Every toggle handler has this shape. It ignores changes until Show has set info,
            /// sets or clears one ZoneType bit, then runs SetDirty so the zone is registered in the
            /// module and the slowdown text is parsed again.
            /// </summary>
            private void OnBlindValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.BlindZone, value);
                this.SetDirty();
            }
            private void OnSlowdownValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.Slowdown, value);
                this.SetDirty();
            }
            private void OnToadValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.Toad, value);
                this.SetDirty();
            }
            private void OnSkillZone1ValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.SkillZone1, value);
                this.SetDirty();
            }
            private void OnSkillZone2ValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.SkillZone2, value);
                this.SetDirty();
            }
            private void OnSkillZone3ValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.SkillZone3, value);
                this.SetDirty();
            }
            private void OnSkillZone4ValueChanged(bool value)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(ZoneType.SkillZone4, value);
                this.SetDirty();
            }
            private void OnToggle(bool value, ZoneType zoneType)
            {
                if (this.info == null)
                    return;
                this.ChangeFlag(zoneType, value);
                this.SetDirty();
            }
            private void ChangeFlag(ZoneType flag, bool value)
            {
                if (this.info == null)
                    return;
                // Clears the flag with AND-NOT or sets it with OR on the byte value, leaving the
                // other bits untouched. For example, zoneType 5 with flag 4 cleared gives 5 & ~4 =
                // 1, and setting flag 2 afterwards gives 1 | 2 = 3.
                this.info.zoneType = (value == false ? ((ZoneType)((byte)this.info.zoneType & ~(byte)flag)) : ((ZoneType)((byte)this.info.zoneType | (byte)flag)));
            }
            public void Show(MapZonesModule module, ZoneInfo info)
            {
                this.module = module;
                this.info = info;
                // Selecting a toggle may fire its callback; info and the slowdown text are already
                // this zone's, so that callback rewrites the same bit and slowdown value.
                this.slowndownValue.SetText(info.slowdownValue.ToString());
                // Item 0 is the only item each toggle received in Init. The masks 1 to 64 follow
                // the toggle order Blind, Slowdown, Toad, SkillZone1 to 4, so they must match the
                // ZoneType values that ChangeFlag writes.
                this.blindChecker.Select(0, (((byte)info.zoneType & 1) != 0));
                this.slowdownChecker.Select(0, (((byte)info.zoneType & 2) != 0));
                this.toadChecker.Select(0, (((byte)info.zoneType & 4) != 0));
                this.skillChecker1.Select(0, (((byte)info.zoneType & 8) != 0));
                this.skillChecker2.Select(0, (((byte)info.zoneType & 16) != 0));
                this.skillChecker3.Select(0, (((byte)info.zoneType & 32) != 0));
                this.skillChecker4.Select(0, (((byte)info.zoneType & 64) != 0));
            }
            /// <summary>
            /// Registers the zone with the module the first time; the Contains check keeps it from
            /// being added twice. It then copies the slowdown text into the zone. Text that
            /// float.TryParse rejects, such as "abc", keeps the old value, and parsing follows the
            /// current culture's number format.
            /// </summary>
            private void SetDirty()
            {
                if (this.info == null)
                    return;
                if (this.module.Contains(this.info) == false)
                    this.module.Add(this.info);
                var txt = this.slowndownValue.GetText();
                float floatValue;
                if (float.TryParse(txt, out floatValue) == true)
                    this.info.slowdownValue = floatValue;
            }

        }

        /// <summary>
        /// Parent for every spawned handle, covering both zone handles and route markers.
        /// </summary>
        public Transform container;
        /// <summary>
        /// Pool template for the centre handle; SetTransformAs also copies its transform onto
        /// vertex handles and route markers.
        /// </summary>
        public ControlPointComponent zonePointSource;
        public ControlPointComponent zonePointSubSource;
        public ControlPointComponent splinePointSource;
        /// <summary>
        /// Active only while a zone is selected; the zone setter toggles it.
        /// </summary>
        public GameObject selectedContainer;
        public Selected selected = new Selected();

        public ButtonComponent addZone;
        public ButtonComponent removeZone;
        public ButtonComponent addPoint;
        public ButtonComponent removePoint;
        public ButtonComponent showHidePath;

        /// <summary>
        /// Backing field for zone. Assign through the property so that the Selected panel follows
        /// the selection.
        /// </summary>
        private ZoneVisualizer _zone;
        /// <summary>
        /// After DrawComponents this holds only the centre handle. Vertex handles go in
        /// currentZonePointSub, in the same order as zone.points.
        /// </summary>
        private readonly List<ControlPointComponent> currentZonePoints = new List<ControlPointComponent>();
        private readonly List<ControlPointComponent> currentZonePointSub = new List<ControlPointComponent>();
        private readonly List<ControlPointComponent> splineComponents = new List<ControlPointComponent>();
        private SplineVisualizer splineVisualizer;
        /// <summary>
        /// Indexes into currentZonePoints whose handles ResetSelectedPoints re-enables before
        /// emptying the list.
        /// </summary>
        private readonly List<int> selectedIndexes = new List<int>();
        /// <summary>
        /// Setting the same zone again returns early, so Show is not re-run and the panel keeps its
        /// state. A new zone shows the panel bound to battle.map.zones and to the ZoneInfo at the
        /// visualizer's index, so that index must match the zone's position in GetZones().
        /// </summary>
        private ZoneVisualizer zone
        {
            get
            {
                return this._zone;
            }
            set
            {
                if (this._zone == value)
                    return;
                this._zone = value;
                if (this.selectedContainer != null)
                {
                    this.selectedContainer.SetActive(this._zone != null);
                    if (this._zone != null)
                        this.selected.Show(this.battle.map.zones, this.battle.map.GetZones()[this._zone.index]);
                }
            }
        }

        private BRINOLIO.Gameplay.Battle battle;

        /// <summary>
        /// Must be called before the panel is shown, because OnShowBegin and the zone setter both
        /// read battle.
        /// </summary>
        public void Init(BRINOLIO.Gameplay.Battle battle)
        {

            this.battle = battle;

            this.selected.Init(this, battle);

        }

        /// <summary>
        /// Clears handles left from an earlier showing before the hotkeys and the click listener
        /// are installed; OnHideBegin removes both again.
        /// </summary>
        public override void OnShowBegin()
        {

            base.OnShowBegin();

            this.HideComponents();

            this.SetupHotKeyListener();

            this.battle.input.onMouseDown.AddListener(this.OnPointClick);

        }

        /// <summary>
        /// Invalidates every editor zone once showing completes.
        /// </summary>
        public override void OnShowEnd()
        {

            base.OnShowEnd();

            var zones = this.battle.editor.zones;
            for (int i = 0; i < zones.Count; ++i)
            {

                zones[i].Invalidate();

            }

        }

        /// <summary>
        /// Picks the first zone under the click that is not already selected. If only the current
        /// zone contains the point it stays selected, and if no zone does, the selection is
        /// cleared. With overlapping zones A and B and A selected, a click selects B, and a second
        /// click on the same spot selects A again.
        /// </summary>
        private void OnPointClick(Vector2 position)
        {

            var zones = this.battle.editor.zones;
            ZoneVisualizer zone = null;
            for (int i = 0; i < zones.Count; ++i)
            {

                var item = zones[i];
                if (item.IsPointInside(position) == true)
                {

                    zone = item;
                    if (this.zone != item)
                    {

                        this.zone = item;
                        break;

                    }

                }

            }

            // Covers the cases that end without a break. After a break this repeats the same
            // value, and the setter returns early.
            this.zone = zone;

            this.DrawComponents();

        }

        public override void OnHideBegin()
        {
            
            base.OnHideBegin();

            // Vertex handles are recycled first. Setting zone to null then hides the Selected
            // panel, and HideComponents recycles the rest.
            this.OnDeselectPoint();

            this.battle.input.RefreshEvents();

            this.zone = null;

            this.HideComponents();
            this.ResetSelectedPoints();

            this.DestroyHotKeyListener();

            // Pairs with AddListener in OnShowBegin, so clicks stop selecting zones while the
            // panel is hidden.
            this.battle.input.onMouseDown.RemoveListener(this.OnPointClick);

        }

        /// <summary>
        /// Selects the given zone, where null clears the selection, and rebuilds the handles for
        /// it.
        /// </summary>
        public void SetZone(ZoneVisualizer zone)
        {

            this.zone = zone;
            this.ResetSelectedPoints();

            this.DrawComponents();

        }

        /// <summary>
        /// Each handle is unregistered and returned to its pool before its list is cleared, so the
        /// next DrawComponents starts from no handles.
        /// </summary>
        public void HideComponents()
        {

            for (int i = 0; i < this.currentZonePoints.Count; ++i)
            {

                var comp = this.currentZonePoints[i];
                this.UnregisterSubComponent(comp, null, true);
                comp.Recycle<ControlPointComponent>();

            }
            this.currentZonePoints.Clear();

            for (int i = 0; i < this.currentZonePointSub.Count; ++i)
            {

                var comp = this.currentZonePointSub[i];
                this.UnregisterSubComponent(comp, null, true);
                comp.Recycle<ControlPointComponent>();

            }
            this.currentZonePointSub.Clear();

        }

        private void ResetSelectedPoints()
        {

            foreach (var idx in this.selectedIndexes)
            {

                this.currentZonePoints[idx].SetEnabled();

            }

            this.selectedIndexes.Clear();

        }

        /// <summary>
        /// Always starts from no handles, so it can be called after any change. The buttons follow
        /// the selection, and with no zone only the buttons are updated.
        /// </summary>
        public void DrawComponents()
        {

            this.HideComponents();

            this.removeZone.SetEnabledState(this.zone != null);
            this.addPoint.SetEnabledState(this.zone != null);
            this.removePoint.SetEnabledState(this.zone != null && this.zone.points.Length >= 3);

            if (this.zone == null)
                return;

            // The centre handle is red, labelled with the zone index and placed at the zone's
            // average point.
            var avg = this.zone.averagePoint;
            var zonePoint = this.zonePointSource.Spawn<ControlPointComponent>();
            zonePoint.SetParent(this.container, true, true);
            zonePoint.SetTransformAs(this.zonePointSource);
            zonePoint.editable = true;
            zonePoint.index = this.zone.index;

            zonePoint.transform.localPosition = avg;
            zonePoint.SetColor(Color.red);
            zonePoint.SetText(zonePoint.index.ToString());
            this.RegisterSubComponent(zonePoint);
            // Dragging the centre converts the screen delta into window space and moves this
            // handle and every vertex handle by it. It then moves the zone to the centre's new
            // position, so the handles and the zone data stay together.
            zonePoint.onDrag = (item, delta, pointerId) =>
            {

                delta = WindowSystem.ConvertPointScreenToWindow(delta, this.battle.GetRoot().GetWindow());
                item.transform.AsRectTransform().anchoredPosition += delta;

                for (int i = 0; i < this.currentZonePointSub.Count; ++i)
                {

                    this.currentZonePointSub[i].transform.AsRectTransform().anchoredPosition += delta;

                }

                this.zone.SetPosition(item.transform.AsRectTransform().anchoredPosition);

            };
            this.currentZonePoints.Add(zonePoint);

            var pts = this.zone.points;
            for (int index = 0; index < pts.Length; ++index)
            {

                var pt = pts[index];
                var zonePointSub = this.zonePointSubSource.Spawn<ControlPointComponent>();
                this.RegisterSubComponent(zonePointSub);
                zonePointSub.SetParent(this.container, true, true);
                zonePointSub.SetTransformAs(this.zonePointSource);
                zonePointSub.editable = true;
                zonePointSub.index = index;

                zonePointSub.transform.localPosition = pt;
                // Dragging a vertex moves only that handle and writes its position to the vertex
                // with the same index. It then recentres the centre handle on the zone's new
                // average point.
                zonePointSub.onDrag = (item, delta, pointerId) =>
                {

                    delta = WindowSystem.ConvertPointScreenToWindow(delta, this.battle.GetRoot().GetWindow());
                    item.transform.AsRectTransform().anchoredPosition += delta;

                    var pos = item.transform.AsRectTransform().anchoredPosition;
                    this.zone.SetPointPosition(item.index, pos);

                    zonePoint.transform.AsRectTransform().anchoredPosition = this.zone.averagePoint;

                };
                this.currentZonePointSub.Add(zonePointSub);

            }

            this.addZone.SetEnabled();
            
        }

        /// <summary>
        /// Recycles only the vertex handles; the centre handle stays in currentZonePoints.
        /// </summary>
        private void OnDeselectPoint()
        {
            foreach(var item in this.currentZonePointSub)
            {
                this.UnregisterSubComponent(item, null, true);
                item.Recycle();
            }

            this.currentZonePointSub.Clear();
        }

        /// <summary>
        /// Checks keys 1 to 9 in order, so if several are held the lowest one wins. A result of 0
        /// means none of them is held.
        /// </summary>
        private static int GetBufferIndex()
        {

            if (Input.GetKey(KeyCode.Alpha1))
            {

                return 1;

            }
            else if (Input.GetKey(KeyCode.Alpha2))
            {

                return 2;

            }
            else if (Input.GetKey(KeyCode.Alpha3))
            {

                return 3;

            }
            else if (Input.GetKey(KeyCode.Alpha4))
            {

                return 4;

            }
            else if (Input.GetKey(KeyCode.Alpha5))
            {

                return 5;

            } else if (Input.GetKey(KeyCode.Alpha6))
            {

                return 6;

            }
            else if (Input.GetKey(KeyCode.Alpha7))
            {

                return 7;

            }
            else if (Input.GetKey(KeyCode.Alpha8))
            {

                return 8;

            }
            else if (Input.GetKey(KeyCode.Alpha9))
            {

                return 9;

            }

            return 0;

        }

        /// <summary>
        /// Returns 1 to 9 for a held digit key, 0 when only key 0 is held, and -1 when no digit key
        /// is held; for example, holding 0 and 3 gives 3.
        /// </summary>
        private static int GetVisibleBufferIndex()
        {

            var idx = GetBufferIndex();
            if (idx > 0)
                return idx;

            if (Input.GetKey(KeyCode.Alpha0))
                return 0;

            return -1;

        }

        /// <summary>
        /// Redraws every editor zone on each GUI event.
        /// </summary>
        public void OnGUI()
        {

            var zones = this.battle.editor.zones;
            for (int i = 0; i < zones.Count; ++i)
            {

                zones[i].Draw();

            }
            
        }

        private void Copy()
        {

        }

        /// <summary>
        /// Removing existing listeners first leaves a single listener after repeated showings,
        /// since Destroy takes effect at the end of the frame, after the new component has been
        /// added. Each digit key with C, and either Control key with C, calls Copy.
        /// </summary>
        private void SetupHotKeyListener()
        {

            this.DestroyHotKeyListener();

            var comp = this.gameObject.AddComponent<HotKeyListenerComponent>();

            comp.AddCombination(new KeyCode[] { KeyCode.Alpha0, KeyCode.C }, () =>{ this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha1, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha2, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha3, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha4, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha5, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha6, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha7, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha8, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.Alpha9, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.LeftControl, KeyCode.C }, () => { this.Copy(); });
            comp.AddCombination(new KeyCode[] { KeyCode.RightControl, KeyCode.C }, () => { this.Copy(); });

        }

        private void DestroyHotKeyListener()
        {

            var comps = this.gameObject.GetComponents<HotKeyListenerComponent>();
            for (int i = 0; i < comps.Length; ++i)
            {

                UnityEngine.Object.Destroy(comps[i]);

            }

        }

        /// <summary>
        /// New zones start as a triangle with vertices (0,300), (100,0) and (-100,0). If SpawnZone
        /// returns null, nothing is added to the map. Otherwise the info joins battle.map.zones
        /// before it is selected, so the panel's SetDirty finds it already registered.
        /// </summary>
        public void AddZone()
        {

            var editor = this.battle.editor;

            var info = new ZoneInfo();
            info.points = new Vector2[] { new Vector2(0f, 300f), new Vector2(100f, 0f), new Vector2(-100f, 0f) };
            var zone = editor.SpawnZone(info);
            if (zone == null)
                return;                      
            this.battle.map.zones.Add(info);
            this.zone = zone;

            this.zone.Draw();

            this.DrawComponents();

        }

        /// <summary>
        /// Removes the visual and the editor's entry, then clears the selection, which hides the
        /// panel. The redraw that follows disables the zone buttons.
        /// </summary>
        public void RemoveZone()
        {

            if (this.zone == null)
                return;

            this.zone.Remove();
            this.battle.editor.RemoveZone(this.zone);
            this.zone = null;

            this.DrawComponents();
            
        }

        public void AddPoint()
        {

            if (this.zone == null)
                return;

            this.zone.AddPoint();

            this.DrawComponents();

        }

        /// <summary>
        /// Never goes below three points, so the zone always remains at least a triangle.
        /// </summary>
        public void RemovePoint()
        {

            if (this.zone == null || this.zone.points.Length <= 3)
                return;

            this.zone.RemovePoint();

            this.DrawComponents();

        }

        /// <summary>
        /// Toggles the route overlay: a shown route is dropped, and otherwise the editor's current
        /// spline visualizer is fetched. The markers are redrawn in either case.
        /// </summary>
        public void ShowHideRoute()
        {

            this.splineVisualizer = (this.splineVisualizer != null ? null : this.battle.editor.GetCurrentSplineVisualiser());

            this.DarwSplineComponents();

        }

        /// <summary>
        /// Places one non-editable marker at each spline point; when there is no route it only
        /// clears the old markers.
        /// </summary>
        private void DarwSplineComponents()
        {

            this.HideSplineComponents();

            if (this.splineVisualizer == null)
                return;

            var pts = this.splineVisualizer.spline.points;
            for (int i = 0; i < pts.Length; ++i)
            {

                var zonePointSub = this.splinePointSource.Spawn<ControlPointComponent>();
                this.RegisterSubComponent(zonePointSub);
                zonePointSub.SetParent(this.container, true, true);
                zonePointSub.SetTransformAs(this.zonePointSource);
                zonePointSub.editable = false;
                zonePointSub.transform.localPosition = pts[i];
                this.splineComponents.Add(zonePointSub);

            }

        }

        /// <summary>
        /// Returns route markers to their pool. Zone handles live in other lists and are not
        /// affected.
        /// </summary>
        private void HideSplineComponents()
        {

            for (int i = 0; i < this.splineComponents.Count; ++i)
            {

                var comp = this.splineComponents[i];
                this.UnregisterSubComponent(comp, null, true);
                comp.Recycle<ControlPointComponent>();

            }
            this.splineComponents.Clear();

        }

    }

}
