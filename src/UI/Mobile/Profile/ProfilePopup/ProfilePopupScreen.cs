/*
 * Popup that shows a user's profile, either given directly or loaded by user id. The three
 * OnParametersPass overloads set userId and profile, and OnShowBegin calls DoLoad. DoLoad shows
 * the profile at once or fetches it through UsersManager behind a loader. A failed fetch shows a
 * repeat button wired back to DoLoad, so the player can retry.
 */
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Profile.ProfilePopup
{
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.ServerApi;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;

    public class ProfilePopupScreen : BRINOLIO.UI.Mobile.Profile.ProfilePopup.ProfilePopupScreenBase
    {
        private UI_WC.ProgressComponent loader;
        private ProfileComponent profileComponent;
        private UI_WC.ButtonComponent backButton;
        private RepeatButtonComponent repeatButton;
        
        // Attributes
        private IProfile profile;
        private long userId;
        
        /// <summary>
        /// Server info and plain ids both clear the cached profile, so the next show fetches it.
        /// </summary>
        public void OnParametersPass(UserInfoSocialBaseTO serverInfo)
        {
            this.userId = serverInfo.userId;
            this.profile = null;
        }

        public void OnParametersPass(long userId)
        {
            this.userId = userId;
            this.profile = null;
        }

        /// <summary>
        /// A ready profile needs no fetch, and userId is set to -1.
        /// </summary>
        public void OnParametersPass(IProfile profile)
        {
            this.userId = -1;
            this.profile = profile;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.backButton);
            this.backButton.SetCallback(() => events.backButtonBehaviour.Call());
            this.GetLayoutComponent(out this.profileComponent);
            this.GetLayoutComponent(out this.loader);
            this.GetLayoutComponent(out this.repeatButton);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.DoLoad();
        }

        public void DoLoad()
        {
            // All three parts are hidden first, so only the one for the current step ends up
            // visible, including on retries.
            this.loader.Hide();
            this.repeatButton.Hide();
            this.profileComponent.Hide();

            if (this.profile == null)
            {
                this.loader.Show();
                UsersManager.LoadUserInfo(this.userId, profile =>
                {
                    // Unity's overloaded equality makes a destroyed object compare equal to null,
                    // so a response that arrives after the window is destroyed is dropped.
                    if (this == null) return;
                    
                    this.loader.Hide();
                    // The loaded profile is kept, so later shows skip the fetch until a new
                    // parameter clears it.
                    this.profile = profile;
                    // A fetched profile is always shown with false as the second argument.
                    this.profileComponent.SetInfo(this.profile, false);
                    this.profileComponent.Show();
                }, error =>
                {
                    // The same guard drops errors that arrive after the window is destroyed.
                    if (this == null) return;
                    
                    this.loader.Hide();
                    this.repeatButton.Show();
                    this.repeatButton.SetCallback(this.DoLoad);
                });
            }
            else
            {
                // The second argument is true when the profile belongs to the local user, judged
                // by matching server user ids.
                this.profileComponent.SetInfo(this.profile, this.profile.serverUserId == SocialUtils.GetActive().GetLocalProfile().serverUserId);
                this.profileComponent.Show();
            }
        }
    }
}
