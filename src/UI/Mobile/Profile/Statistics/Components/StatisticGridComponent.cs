/*
 * Fills a grid with statistic cells, pairing each statistic value with the caption key and number
 * format at the same index.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Profile.Statistics.Components
{
    public class StatisticGridComponent : ListComponent
    {
        public GridLayoutGroup grid;

        public LocalizationKey[] keys;
        public FullTextFormat[] textFormats;

        public int maxCount = -1;

        public void SetInfo(ProfileStatistic statistic)
        {
            // A positive maxCount fixes the cell count regardless of how many statistics exist.
            // The keys and textFormats arrays must have an entry for every index shown.
            this.SetItems<StatisticGridItemComponent>(this.maxCount > 0 ? this.maxCount : statistic.Count(), (item, index) =>
            {
                item.SetParent(this);
                item.SetValue(statistic.GetItemByIndex(index),
                              this.keys[index],
                              this.textFormats[index]);
                item.SetResetState();
            });
            // Turning the layout group off and on again makes it re-lay out the freshly set cells.
            grid.enabled = false;
            grid.enabled = true;
        }
    }
}
