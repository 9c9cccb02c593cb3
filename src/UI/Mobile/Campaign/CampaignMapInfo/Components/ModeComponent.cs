/*
 * Button that shows a map's title as its caption, plus an icon and a text for the map's game mode.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo.Components
{
    public class ModeComponent : ButtonComponent
    {
        public ImageComponent modeIcon;
        public TextComponent modeText;

        public void SetInfo(MapBaseInfo map)
        {
            var modType = map.preferences.gameMode;

            // The icon and the localized mode name are both looked up by the same mode value
            // through DatabaseManager.GetSource.
            var iconSource = DatabaseManager.GetSource<Sprite>(db => db.GetModTypeIcon(modType));
            var textSource = DatabaseManager.GetSource<LocalizationKey>(db => db.GetModTypeLocalization(modType));

            this.SetText(map.title);

            this.modeIcon.SetImage(iconSource);
            this.modeText.SetText(textSource);
        }
    }
}
