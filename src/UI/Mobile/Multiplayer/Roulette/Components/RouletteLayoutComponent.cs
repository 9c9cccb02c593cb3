/*
 * One arrangement of wheel sectors. SetInfo pairs each item with the hero at the same index and
 * tints it with that hero's race colour at half opacity. SetGold forwards an amount to every item,
 * and GetItemByDirection finds the sector that a direction points into.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components
{
    using UI_WP_L = UI_WP.Localization;
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;

    public class RouletteLayoutComponent : UI_W.WindowComponent
    {
        public RouletteItemComponent[] items;
        public UI_WE.UIPolygon uiPolygon;

        public void SetInfo(HeroInfo[] heroInfos, Sprite goldIcon)
        {
            // heroInfos must have at least as many entries as there are items.
            for (int i = 0; i < this.items.Length; ++i)
            {
                this.items[i].SetInfo(heroInfos[i], goldIcon);

                var colorIndeces = this.items[i].colorIndeces;
                var color = heroInfos[i].race.GetUIColor();
                color.a = 0.5f;
                for (int j = 0; j < colorIndeces.Length; ++j)
                {
                    colorIndeces[j].color = color;
                }
            }
        }

        public void SetGold(int value)
        {
            for (int i = 0; i < this.items.Length; ++i)
            {
                this.items[i].SetGold(value);
            }
        }

        /// <summary>
        /// Measures each item's offset from the layout centre against the direction as a signed
        /// angle, and returns the first item whose bounds contain that angle, or null.
        /// </summary>
        public RouletteItemComponent GetItemByDirection(Vector3 direction)
        {
            for (int i = 0; i < this.items.Length; ++i)
            {
                var item = this.items[i];
                var dir = item.transform.position - this.transform.position;
                // Example: an item at offset (1, 0, 0) with direction (0, 1, 0) gives a cross
                // product with positive z, so d is -1 and the angle is -90.
                var d = Vector3.Cross(dir, direction).z < 0 ? 1 : -1;
                var angle = d * Vector3.Angle(dir, direction);
                if (angle >= item.angleFrom && angle <= item.angleTo)
                {
                    return item;
                }
            }

            return null;
        }

    }
}
