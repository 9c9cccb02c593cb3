/*
 * Campaign group tile: sets the group's preview image, shows content or a lock depending on
 * whether the group is opened, and writes the profile's current and maximum stars for that group
 * as current/max.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components.Campaign {
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.Components;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Plugins.Flow;

    public class CampaignItemComponent : AnimatedButtonComponent {
        
        public WindowComponent contentContainer;
        public WindowComponent lockedContainer;

        public TextComponent progressValue;

        public void SetInfo(ILocalProfile localProfile, BRINOLIO.Database.CampaignMapInfo groupInfo) {

            const bool enabled = true;

            // Set preview image
            this.SetImage(groupInfo.image);

            var isOpened = BRINOLIO.Managers.CampaignManager.IsOpened(groupInfo);
            // Exactly one of the two containers is visible at a time, chosen by the opened state.
            this.contentContainer.ShowHide(isOpened == enabled);
            this.lockedContainer.ShowHide(isOpened == false);
            this.progressValue.SetText(string.Format("{0}/{1}", localProfile.binData.campaign.GetStarsCurrentCount(groupInfo), localProfile.binData.campaign.GetStarsMaxCount(groupInfo)));

        }

    }
}
