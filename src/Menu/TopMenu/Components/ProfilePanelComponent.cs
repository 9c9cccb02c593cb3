using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.TopMenu.Components {
    /// <summary>
    /// Short profile panel: avatar, name and level of a player, following the profile's name and
    /// experience changes until the next SetInfo or deinit.
    /// </summary>
    public class ProfilePanelComponent : WindowComponent {

        public ProfileAvatarComponent avatar;
        public TextComponent username;
        public TextComponent level;

        private IProfile profile;

        public override void OnDeinit(System.Action callback) {
            base.OnDeinit(callback);

            this.UnregisterEvents();
        }

        /// <summary>
        /// show is passed for the local player's own panel: its avatar then shows the edit mark
        /// and takes clicks.
        /// </summary>
        public void SetInfo(IProfile profile, bool show = false) {

            this.UnregisterEvents();
            this.profile = profile;
            this.profile.AddCallback(CallbackEventType.NameChanged, this.OnNameChanged);
            this.profile.AddCallback(CallbackEventType.ExperienceChanged, this.OnExperienceChanged);

            this.avatar.SetInfo(profile, show);
            this.OnNameChanged(profile);
            this.OnExperienceChanged(profile);

        }

        private void UnregisterEvents() {

            if (this.profile == null) return;

            this.profile.RemoveCallback(CallbackEventType.NameChanged, this.OnNameChanged);
            this.profile.RemoveCallback(CallbackEventType.ExperienceChanged, this.OnExperienceChanged);

        }

        private void OnNameChanged(IProfile profile) {
            this.username.SetText(profile.userName);
        }

        private void OnExperienceChanged(IProfile profile) {
            this.level.SetValue(profile.level);
        }

    }
}
