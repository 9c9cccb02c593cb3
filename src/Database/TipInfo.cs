/*
 * Database entry for a localized tip that can be limited to a set of maps.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database
{
    public class TipInfo : DatabaseItem<TipInfo>
    {
        [SerializeField] MapBaseInfo[] onMapsOnly;
        [SerializeField] LocalizationKey text;

        public LocalizationKey GetText()
        {
            return this.text;
        }

        /// <summary>
        /// With a non-empty map list, reports whether the map is in it; with an empty list, returns
        /// returnByDefault.
        /// </summary>
        public bool ConstainsMap(MapBaseInfo mapInfo, bool returnByDefault = false)
        {
            if (this.onMapsOnly.Length > 0)
            {
                return System.Linq.Enumerable.Contains(this.onMapsOnly, mapInfo);
            }

            return returnByDefault;
        }
    }
}
