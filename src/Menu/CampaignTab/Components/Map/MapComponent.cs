/*
 * Drives one campaign map screen: its points, cells, info panel and scroll position. Init wires
 * every cell's first OnShowEnd to a callback and initialises the points in four passes. The scroll
 * view is then centred on the current point, or restored from positions saved in PlayerPrefs for
 * the map's groupId. Centering runs from Init, OnShowEnd (twice, the second time after a
 * one-second tween) and each layout pass. Scroll changes keep updating the saved position.
 */
using System;
using System.Linq;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Campaign.Campaign.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class MapComponent : WindowComponent, UnityEngine.UI.ILayoutController {
        [Header("Map Component")]
        public ScrollRect scrollRect;
        public RectTransform viewportRect;
        public Transform mapScaler;
        public PointComponent[] points;
        public PointComponent startPoint;
        public CellComponent[] cells;

        public CampaignMapInfo campaignMapInfo;
        public LinkerComponent infoLinker;
        /// <summary>
        /// Filled through infoLinker in Init.
        /// </summary>
        private MapInfoComponent info;
        private Boolean centerMap;
        private Action<CampaignMapInfo, PointComponent> onMapClick;
        /// <summary>
        /// Length in seconds of the scroll tween used by CenterTo.
        /// </summary>
        public Single centerMapDuration = 0.5f;
        
        public void SetScale(Single scale) {
            this.mapScaler.localScale = new Vector3(scale, scale, 1f);
        }
        
        public void Init(CampaignMapInfo campaignMapInfo, Action<CellComponent> onCellShown, Action<CampaignMapInfo, PointComponent> onMapClick, Boolean centerMap) {
            this.centerMap = centerMap;
            this.onMapClick = onMapClick;
            this.campaignMapInfo = campaignMapInfo;
            
            // Get fills the info field by reference, so it is usable on the next line.
            this.infoLinker.Get(ref this.info);
            this.info.SetInfo(this.campaignMapInfo);
            
            for (int i = 0; i < this.cells.Length; ++i) {
                // A per-iteration copy so each lambda indexes its own cell.
                var index = i;
                // The variable is declared before the lambda so the lambda can unregister itself;
                // each cell therefore reports OnShowEnd to onCellShown only once.
                Action callback = null;
                callback = () => {
                    WindowSystem.GetEvents().Unregister(this.cells[index], WindowEventType.OnShowEnd, callback);
                    onCellShown(this.cells[index]);
                };
                WindowSystem.GetEvents().Register(this.cells[index], WindowEventType.OnShowEnd, callback);
            }
            
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent point = this.points[i];
                // Point clicks are forwarded with this map's info attached; keyboard or gamepad
                // navigation onto a point scrolls to it with an animation.
                point.Init(this.campaignMapInfo, (compareItem) => {
                    this.onMapClick(this.campaignMapInfo, compareItem);
                }, (compareItem) => {
                    this.CenterTo(compareItem, false);
                });
            }
            
            // These passes run separately so that every point has its opened and completed state
            // from Init before fog, reset or animation read it.
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent point = this.points[i];
                point.LateInit();
            }
            
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent point = this.points[i];
                point.Reset();
            }
            
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent point = this.points[i];
                // Only the current point animates; the rest appear immediately.
                point.ShowAnimation(!point.IsCurrent());
            }

            if (this.centerMap == true) this.CenteringMap();
        }

        public override void OnDeinit(Action callback) {
            base.OnDeinit(callback);
            
            // Dropping the delegates stops callbacks from reaching the caller after deinit.
            this.onMapClick = null;
            this.campaignMapInfo = null;
        }

        public override void OnHideBegin() {
            base.OnHideBegin();

            // Cancels the delayed re-centering tagged with this and any scroll tween tagged with
            // the scroll rect, so neither runs while the map is hidden.
            TweenerGlobal.instance.removeTweens(this);
            TweenerGlobal.instance.removeTweens(this.scrollRect);
        }

        public override void OnHideEnd() {
            base.OnHideEnd();
            
            // Stops saving scroll positions once the map is fully hidden; CenteringMap adds the
            // listener again.
            this.scrollRect.onValueChanged.RemoveListener(this.OnScrollChanged);
        }

        public override void OnShowEnd() {
            base.OnShowEnd();

            if (this.centerMap == true) {
                this.CenteringMap();
                
                // Any pending delayed pass is dropped first, so repeated shows leave only one
                // one-second timer, and that timer centers once more when it completes.
                TweenerGlobal.instance.removeTweens(this);
                TweenerGlobal.instance.addTween(this, 1f, 0f, 0f).tag(this).onComplete(() => {
                    this.CenteringMap();
                });
            }
        }

        private void UpdateScrollRect() {
            if (this == null) return;
            
            // The two negations bring back the original value, so the result is just two extra
            // assignments through the normalizedPosition setter.
            this.scrollRect.normalizedPosition = -this.scrollRect.normalizedPosition;
            this.scrollRect.normalizedPosition = -this.scrollRect.normalizedPosition;
        }

        /// <summary>
        /// Layout rebuilds through Unity's ILayoutController call these two methods, so the map
        /// centers again after every layout pass.
        /// </summary>
        public void SetLayoutHorizontal() {
            this.CenteringMap();
        }

        public void SetLayoutVertical() {
            this.CenteringMap();
        }

        void CenteringMap() {
            if (this == null) return;
            
            Boolean centered = false;
            // Only the first current point in array order is used.
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent component = this.points[i];
                if (component.IsCurrent() == true) {
                    this.CenterTo(component, true);
                    centered = true;
                    break;
                }
            }

            if (centered == false) { 
                // With no current point, the saved position is restored: x defaults to 0 and y to
                // 1, and both are clamped to 0..1.
                Vector2 value = new Vector2(
                    Mathf.Clamp01(PlayerPrefs.GetFloat($"CampaignTabScreen.Group.{this.campaignMapInfo.groupId}.ScrollX", 0f)),
                    Mathf.Clamp01(PlayerPrefs.GetFloat($"CampaignTabScreen.Group.{this.campaignMapInfo.groupId}.ScrollY", 1f)));

                this.scrollRect.normalizedPosition = value;
                this.UpdateScrollRect();
            }
            
            // Removing before adding keeps a single registration however often this runs.
            this.scrollRect.onValueChanged.RemoveListener(this.OnScrollChanged);
            this.scrollRect.onValueChanged.AddListener(this.OnScrollChanged);
        }

        public void CenterTo(MapBaseInfo mapInfo, Boolean immediately) {
            if (mapInfo == null) return;
            
            // Matches on reference equality of the map asset; no match, or a null map, does
            // nothing.
            PointComponent component = this.points.FirstOrDefault(x => x.map == mapInfo);
            if (component != null) {
                this.CenterTo(component, immediately);
            }
        }

        public void CenterTo(PointComponent point, Boolean immediately) {
            var scale = this.mapScaler.localScale.x;
            var posMap = point.GetRectTransform().localPosition;
            // The content is moved opposite to the point's offset and divided by the map scale: a
            // point at (200,-100) with scale 2 gives (-100,50).
            var posEnd = new Vector2(-posMap.x, -posMap.y) * (1f / scale);
            var durOneSide = this.centerMapDuration;
            if (immediately == true) {
                // The content snaps to the target first, so the tween that follows starts and ends
                // at posEnd; it still clamps the position and calls UpdateScrollRect when done.
                this.scrollRect.content.anchoredPosition = posEnd;
                TweenerGlobal.instance.removeTweens(this.scrollRect);
                TweenerGlobal.instance.addTweenAnchoredPosition(this.scrollRect.content, durOneSide, this.scrollRect.content.anchoredPosition, posEnd).tag(this.scrollRect).onUpdate((rect, value) => {
                    if (this == null) return;
                    // On each tween step the normalized position is clamped to 0..1 on both axes.
                    this.scrollRect.normalizedPosition = new Vector2(Mathf.Clamp01(this.scrollRect.normalizedPosition.x), Mathf.Clamp01(this.scrollRect.normalizedPosition.y));
                }).onComplete(() => {
                    this.UpdateScrollRect();
                });
            } else {
                TweenerGlobal.instance.removeTweens(this.scrollRect);
                TweenerGlobal.instance.addTweenAnchoredPosition(this.scrollRect.content, durOneSide, this.scrollRect.content.anchoredPosition, posEnd).tag(this.scrollRect).onUpdate((rect, value) => {
                    if (this == null) return;
                    this.scrollRect.normalizedPosition = new Vector2(Mathf.Clamp01(this.scrollRect.normalizedPosition.x), Mathf.Clamp01(this.scrollRect.normalizedPosition.y));
                }).onComplete(() => {
                    this.UpdateScrollRect();
                });
            }
        }

        /// <summary>
        /// Returns null when there are no points.
        /// </summary>
        public PointComponent GetFirstPoint() {
            return this.points.FirstOrDefault();
        }

        /// <summary>
        /// Returns the current point, else the first point.
        /// </summary>
        public PointComponent GetFirstActivePoint() {
            PointComponent point = null;
            if (this.points != null) point = this.points.FirstOrDefault(x => x.IsCurrent());
            if (point == null) point = this.GetFirstPoint();
            return point;
        }

        public MapBaseInfo GetNextMapInfo(MapBaseInfo source) {
            return this.GetNextMapInfo(source, out var complexityMax);
        }
        
        /// <summary>
        /// complexityMax stays Easy, and null is returned, when no point shows source.
        /// </summary>
        public MapBaseInfo GetNextMapInfo(MapBaseInfo source, out AIComplexity complexityMax) {
            complexityMax = AIComplexity.Easy;
            for (int i = 0; i < this.points.Length; ++i) {
                PointComponent component = this.points[i];
                if (component.map == source) {
                    complexityMax = component.maxComplexity;
                    // The next map comes from the point's nextMap, or from its first next
                    // connection.
                    return component.GetNextMap();
                }
            }
            
            return null;
        }

        /// <summary>
        /// The value argument is ignored; the position is read from the scroll rect and stored per
        /// groupId under the same keys CenteringMap reads.
        /// </summary>
        void OnScrollChanged(Vector2 value) {
            var normalizedPosition = this.scrollRect.normalizedPosition;
            PlayerPrefs.SetFloat($"CampaignTabScreen.Group.{this.campaignMapInfo.groupId}.ScrollX", normalizedPosition.x);
            PlayerPrefs.SetFloat($"CampaignTabScreen.Group.{this.campaignMapInfo.groupId}.ScrollY", normalizedPosition.y);
        }
    }
}
