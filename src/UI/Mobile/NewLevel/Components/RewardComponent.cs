/*
 * Fills the award summary. The players and mode sections are shown or hidden by their enabled
 * flags, and their texts and icon are looked up from the database source. The gems value is set in
 * every case.
 */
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

    public class RewardComponent : UI_W.WindowComponent
    {
        public UI_W.WindowComponent playersContainer;
        public UI_WC.TextComponent playersCountCaption;

        public UI_W.WindowComponent modeContainer;
        public UI_WC.ImageComponent modeIcon;
        public UI_WC.TextComponent modeCaption;

        public UI_WC.TextComponent gemsValue;

        public void SetInfo(ILocalProfile userInfo, BRINOLIO.Database.AwardInfo awardInfo)
        {
            this.playersContainer.ShowHide(awardInfo.players.enabled);
            // The caption is set even when its section is hidden.
            this.playersCountCaption.SetText(DatabaseManager.GetSource(x => x.GetPlayersLocalization(awardInfo.players.players)));

            this.modeContainer.ShowHide(awardInfo.mods.enabled);
            this.modeCaption.SetText(DatabaseManager.GetSource(x => x.GetModTypeLocalization(awardInfo.mods.mods)));
            this.modeIcon.SetImage(DatabaseManager.GetSource(x => x.GetModTypeIcon(awardInfo.mods.mods)));

            this.gemsValue.SetValue(awardInfo.resources.gems.Get());
        }
    }
}
