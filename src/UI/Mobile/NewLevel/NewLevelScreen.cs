/*
 * Level-up screen that shows the new level, the rewards and the unlocked maps. OnParametersPass
 * stores the profile and award, and OnInit collects the three components and wires the back
 * button. Each show calls UpdateAll, which passes the same pair to all three components.
 * OnParametersPass must run before showing, since UpdateAll reads the stored values.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewLevel
{
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.NewLevel.Components;

    public class NewLevelScreen : BRINOLIO.UI.Mobile.NewLevel.NewLevelScreenBase
    {
        // LayoutComponents
        private LevelComponent levelComponent;
        private MapsComponent mapsComponent;
        private RewardComponent rewardComponent;

        private UI_WC.ButtonComponent backButton;
        
        // Attributes
        private ILocalProfile userInfo;
        private BRINOLIO.Database.AwardInfo awardInfo;

        public void OnParametersPass(ILocalProfile userInfo, BRINOLIO.Database.AwardInfo awardInfo)
        {
            this.userInfo = userInfo;
            this.awardInfo = awardInfo;
        }
        
        public override void OnInit()
        {
            base.OnInit();

            // LayoutComponents
            this.GetLayoutComponent(out this.levelComponent);
            this.GetLayoutComponent(out this.rewardComponent);
            this.GetLayoutComponent(out this.mapsComponent);
            
            this.GetLayoutComponent(out this.backButton);
            // Back defers to the container's shared back-button behaviour.
            this.backButton.SetCallback(() => events.backButtonBehaviour.Call());
        }
        
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.UpdateAll();
        }
        
        /// <summary>
        /// Can be called again to refresh all three sections from the stored pair.
        /// </summary>
        public void UpdateAll()
        {
            this.levelComponent.SetInfo(this.userInfo, this.awardInfo);
            this.rewardComponent.SetInfo(this.userInfo, this.awardInfo);
            this.mapsComponent.SetInfo(this.userInfo, this.awardInfo);
        }
    }
}
