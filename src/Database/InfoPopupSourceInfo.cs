/*
 * Holds one info popup's content: localized header, body and button keys, and an image resource.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database
{
    public class InfoPopupSourceInfo : DatabaseItem<InfoPopupSourceInfo>
    {
        public LocalizationKey header;
        public LocalizationKey text;
        public LocalizationKey button;
        public ResourceAuto image;
    }
}
