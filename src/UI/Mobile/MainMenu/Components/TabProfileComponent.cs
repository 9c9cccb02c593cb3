/*
 * Profile tab button that shows the local user's name, avatar, experience and a new-news marker.
 * On show it resets to the deselected look, resolves the avatar through its linker, subscribes to
 * profile and news changes, and then fills everything in. It unsubscribes when hiding ends. When
 * selected as the current tab it becomes non-interactive and swaps user info for a text panel;
 * deselecting reverses this.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components {
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
    using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Analytics;
    using UnityEngine.UI.Windows.Plugins.Service.Managers;
    using UnityEngine.UI.Windows.Types;
    using UnityEngine.UI;
    using UnityEngine.UI.Windows.Plugins.Flow;
    using BRINOLIO.Managers;

    public class TabProfileComponent : DefaultButtonComponent, ITabComponent {

        public CanvasGroup canvasGroup;

        public WindowComponent userInfo;
        public WindowComponent textInfo;

        public LinkerComponent avatarLinker;
        BRINOLIO.UI.Menu.Components.ProfileAvatarComponent avatar;

        public TextComponent username;

        public ProfileExperienceComponent profileExperience;

        public ImageComponent newNews;

        public override void OnShowBegin() {

            base.OnShowBegin();

            ((ITabComponent)this).OnDeselect();

            // Resolved before UpdateInfo, which calls UpdateAvatar on this field.
            this.avatarLinker.Get(ref this.avatar);
            this.RegisterEvents();
            this.UpdateInfo(SocialUtils.GetActive().GetLocalProfile());

        }

        /// <summary>
        /// Unsubscribing at hide end rather than hide begin keeps updates arriving during the hide
        /// animation.
        /// </summary>
        public override void OnHideEnd() {
            
            base.OnHideEnd();

            this.UnregisterEvents();
        }
        
        public void RegisterEvents() {

            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.AddCallback(CallbackEventType.NameChanged, this.UpdateName);
            localUser.AddCallback(CallbackEventType.ExperienceChanged, this.UpdateExperience);
            localUser.AddCallback(CallbackEventType.AvatarChanged, this.UpdateAvatar);
            // Avatar and border changes both redraw the whole avatar through the same handler.
            localUser.AddCallback(CallbackEventType.AvatarBorderChanged, this.UpdateAvatar);

            NewsManager.RegisterForNew(this.UpdateNews);

        }

        /// <summary>
        /// Must remove exactly the handlers RegisterEvents added, for the same events.
        /// </summary>
        public void UnregisterEvents() {
            
            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.RemoveCallback(CallbackEventType.NameChanged, this.UpdateName);
            localUser.RemoveCallback(CallbackEventType.ExperienceChanged, this.UpdateExperience);
            localUser.RemoveCallback(CallbackEventType.AvatarChanged, this.UpdateAvatar);
            localUser.RemoveCallback(CallbackEventType.AvatarBorderChanged, this.UpdateAvatar);
            
            NewsManager.UnregisterForNew(this.UpdateNews);

        }

        void ITabComponent.OnSelect() {

            // The selected tab ignores input, so tapping the current tab again does nothing.
            this.canvasGroup.interactable = false;

            this.userInfo.Hide();
            this.textInfo.Show();

        }

        void ITabComponent.OnDeselect() {
            
            this.canvasGroup.interactable = true;
            
            this.userInfo.Show();
            this.textInfo.Hide();
            
        }

        public void UpdateNews(bool hasNew) {

            this.newNews.ShowHide(hasNew);

        }

        public void UpdateInfo(IProfile profile) {

            this.UpdateName(profile);
            this.UpdateAvatar(profile);
            this.UpdateExperience(profile);
            // News state is read from NewsManager rather than from the profile.
            this.UpdateNews(NewsManager.HasNew());

        }
        
        public void UpdateName(IProfile profile) {
            
            this.username.SetText(profile.userName);
            
        }

        public void UpdateAvatar(IProfile profile) {
            
            this.avatar.SetInfo(profile, false);
            
        }

        public void UpdateExperience(IProfile profile) {
            
            this.profileExperience.SetInfo(profile);
            
        }

    }

}
