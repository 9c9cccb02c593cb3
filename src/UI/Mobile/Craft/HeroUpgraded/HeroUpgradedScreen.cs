/*
 * Shows the hero that was just upgraded and closes on the next tap anywhere. CraftScreen passes
 * the hero through OnParametersPass before showing. OnShowBegin fills the hero component and
 * subscribes to any pointer down, and OnHideBegin unsubscribes. A tap therefore runs the
 * back-button behaviour only while this screen is up.
 */
namespace BRINOLIO.UI.Mobile.Craft.HeroUpgraded {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using BRINOLIO.UI.Mobile.MainMenu;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.Craft.HeroUpgraded.Components;

    public class HeroUpgradedScreen : HeroUpgradedScreenBase {

        [SerializeField]
        HeroComponent hero;

        ProfileHero profileHero;

        public HeroUpgradedScreen() {

        }

        public void OnParametersPass(ProfileHero profileHero) {

            this.profileHero = profileHero;
            
        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out hero, LayoutTag.ROOT);
            
        }

        public override void OnShowBegin() {

            base.OnShowBegin();
            
            WindowSystemInput.onAnyPointerDown.AddListener(this.OnAnyKeyPress);

            this.hero.SetInfo(this.profileHero);

        }

        public override void OnHideBegin()
        {

            base.OnHideBegin();
            
            WindowSystemInput.onAnyPointerDown.RemoveListener(this.OnAnyKeyPress);

        }

        /// <summary>
        /// Any pointer down, not just the back button, ends the screen through the same back
        /// behaviour.
        /// </summary>
        void OnAnyKeyPress() {

            this.events.backButtonBehaviour.Call();

        }

    }

    public class HeroUpgradedScreenBase : CraftContainer {

    }

}
