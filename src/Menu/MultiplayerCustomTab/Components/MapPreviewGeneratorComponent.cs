/*
 * Draws a miniature map: a background image plus one icon per map point, placed by anchors
 * proportional to the point's world position. SetInfo recycles any previous icons, spawns new ones
 * from pointSource and positions them. RefreshLayout is also called by the layout system through
 * SetLayoutHorizontal. It works out the preferred height from the width and the aspect ratio, and
 * rescales every icon.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database.Map;
using BRINOLIO.UI.Components.Common;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    using Database;

    public class MapPreviewGeneratorComponent : ButtonComponent, ILayoutGroup
    {
        public RectTransform root;
        public LayoutElement layoutElement;
        public RectTransform rectTransform;
        public ImageComponent pointSource;
        public ImageComponent backImage;

        private MapBaseInfo mapInfo;
        private List<ImageComponent> points = new List<ImageComponent>();

        /// <summary>
        /// mapSizeW is the map width in world units; the map height is derived from it through
        /// aspectRatio.
        /// </summary>
        [Header("Map Preview Component")] 
        public float mapSizeW = 2600f;
        public float rootSizeW = 800f;
        public Vector2 aspectRatio = new Vector2(16, 9);
        public float scale = .2f;

        /// <summary>
        /// Runs SetInfo again on the stored map, so a prior SetInfo call is needed.
        /// </summary>
        [ContextMenu("Refresh")]
        public void Setup()
        {
            this.SetInfo(this.mapInfo);
        }

        public void SetLayoutHorizontal()
        {
            RefreshLayout();
        }

        public void SetLayoutVertical()
        {
            
        }

        public void RefreshLayout()
        {
            this.rootSizeW = this.rectTransform.sizeDelta.x;
            
            // Example: an 800-wide preview with mapSizeW 2600 and scale 0.2 gives a sprite scale
            // of about 0.0615 and a height of 800 / 16 * 9 = 450.
            var spriteScale = this.rootSizeW / this.mapSizeW * this.scale;
            var sizeH = this.rootSizeW / this.aspectRatio.x * this.aspectRatio.y;

            this.layoutElement.preferredHeight = sizeH;

            foreach (var point in this.points)
            {
                var rect = point.transform as RectTransform;
                rect.sizeDelta = (this.pointSource.transform as RectTransform).sizeDelta * spriteScale;
            }
        }

        public void SetInfo(MapBaseInfo mapInfo)
        {
            this.mapInfo = mapInfo;
            
            // Old icons are unregistered and recycled before the list is cleared, so repeated
            // calls don't pile up icons.
            foreach (var point in this.points)
            {
                this.UnregisterSubComponent(point, () =>
                {
                    point.Recycle();
                });
            }
            this.points.Clear();
            
            this.backImage.SetImage(mapInfo.preferences.background);

            // Updates rootSizeW from the rect before it is used below.
            this.RefreshLayout();

            var raceInfo = DatabaseManager.GetFilteredFirst<RaceInfo>();
            // This is the width ratio of RefreshLayout inverted; the final RefreshLayout call sets
            // every icon size again anyway.
            var spriteScale = this.mapSizeW / this.rootSizeW * this.scale;
            var sizeH = this.mapSizeW / this.aspectRatio.x * this.aspectRatio.y;
            var size = (this.pointSource.transform as RectTransform).sizeDelta;
            var mapPoints = mapInfo.GetPoints();
            foreach (var info in mapPoints)
            {
                // Icons come from the first filtered race, with no hero and index 0, keyed by each
                // point's starting owner color, type and level.
                var buildingInfo = raceInfo.GetBuildingInfo((HeroInfo) null, 0, info.startOwner.color, info.startType,
                    info.startLevel);
                
                var point = this.pointSource.Spawn();
                point.SetParent(this.root);
                this.RegisterSubComponent(point);

                point.SetTransformAs(this.pointSource);
                point.SetImage(buildingInfo.icon);

                var pr = point.transform as RectTransform;
                // Setting both anchors to the same normalized point pins the icon, and world (0,0)
                // lands at the preview center. Example: x = 650 on a 2600-wide map gives anchor x
                // 0.75.
                pr.anchorMax = pr.anchorMin = new Vector2(info.position.x / this.mapSizeW + 0.5f, info.position.y / sizeH + 0.5f);
                pr.anchoredPosition = Vector2.zero;
                pr.sizeDelta = size * spriteScale;

                this.points.Add(point);
            }
            
            this.RefreshLayout();
        }
    }
}
