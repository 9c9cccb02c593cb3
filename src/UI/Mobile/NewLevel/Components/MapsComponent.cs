/*
 * Lists the maps an award unlocks, grouped by player count. The list is cleared first and filled
 * only when the award's maps are enabled. A separator text is added before each map whose player
 * count differs from that of the map before it. The list's source prefab is switched before each
 * AddItem, so separators and map previews use different templates.
 */
using System;
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewLevel.Components
{
    using BRINOLIO.Database;
    using BRINOLIO.Database.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using UI_WP_L = UI_WP.Localization;

    public class MapsComponent : UI_WC.ListComponent
    {
        public UI_WC.TextComponent separatorSource;
        public UI_WC.ImageComponent mapSource;
        public UI_WP_L.LocalizationKey[] keySeparators;

        public void SetInfo(ILocalProfile userInfo, BRINOLIO.Database.AwardInfo awardInfo)
        {
            this.Clear();

            if (awardInfo.maps.enabled == true)
            {
                // Starts at 0, so the first map always gets a separator.
                var previousPlayers = 0;
                // Walks the award's maps in reverse order. Example: player counts 4, 4, 2 in that
                // order give separator keySeparators[2], two maps, separator keySeparators[0],
                // then one map.
                foreach (var current in EnumerableExtensions.Reverse(awardInfo.maps.list))
                {
                    var currentPlayers = current.GetPlayers().Count;
                    if (currentPlayers != previousPlayers)
                    {
                        this.source = this.separatorSource;
                        var item = this.AddItem<UI_WC.TextComponent>();
                        // The key index is the player count minus 2, so counts must be at least 2
                        // and below keySeparators.Length plus 2.
                        item.SetText(this.keySeparators[currentPlayers - 2]);

                        previousPlayers = currentPlayers;
                    }

                    this.source = this.mapSource;
                    var mapItem = this.AddItem<UI_WC.ImageComponent>();
                    mapItem.SetImage(current.preferences.preview);
                }
            }
        }
    }
}
