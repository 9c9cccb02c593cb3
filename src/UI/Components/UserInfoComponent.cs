/*
 * Shows a player's name, avatar, colour flag and hero level. One SetInfo takes match connection
 * info, looks up hero data through HeroesManager and the flag by player colour, and then shows or
 * hides the component. The other SetInfo takes a social profile and subscribes to its avatar
 * changes, and OnDeinit removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.Components
{
    using BRINOLIO.Database;
    using BRINOLIO.Database.Managers;
    using BRINOLIO.UI.Menu.Components;
    using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;

    public class UserInfoComponent : WindowComponent, IUserName, IUserAvatar
    {
        public LinkerComponent avatarLinker;
        private ProfileAvatarComponent avatar;
        public TextComponent username;
        public ImageComponent playerFlag;
        public LinkerComponent heroLevelLinker;
        private BRINOLIO.UI.Mobile.MainMenu.Components.MpRating.HeroLevelComponent heroLevel;

        private PlayerConnectionInfo info;
        
        private BRINOLIO.Managers.SocialPlatforms.IProfile userInfo;

        /// <summary>
        /// Unsubscribes from avatar changes if a profile was set.
        /// </summary>
        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            if (this.userInfo != null)
            {
                this.userInfo.RemoveCallback(BRINOLIO.Managers.SocialPlatforms.CallbackEventType.AvatarChanged, this.OnAvatarChanged);
            }
        }

        public PlayerConnectionInfo GetInfo()
        {
            return this.info;
        }

        /// <summary>
        /// Null info or a null user hides the component; otherwise every part is filled in and the
        /// component shown. The hero level child is resolved from its linker on every call.
        /// </summary>
        public void SetInfo(PlayerConnectionInfo info)
        {
            this.info = info;

            if (this.info != null && this.info.user != null)
            {
                var user = this.info.user;
                var heroInfo = HeroesManager.GetInfo(this.info.user.hero.clientId, this.info.user.hero.level);
                var color = this.info.info.GetColor();

                this.SetName(user.name);
                this.SetAvatar(user.avatarIndex, user.avatarBorderIndex);
                this.SetColor(heroInfo.race, color);

                this.heroLevelLinker.Get(out this.heroLevel);
                this.heroLevel.SetInfo(heroInfo, this.info.user.hero.level, false);
                
                this.Show();
            } else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Does not change visibility. Removing before adding keeps a single subscription when the
        /// same profile is set again.
        /// </summary>
        public void SetInfo(BRINOLIO.Managers.SocialPlatforms.IProfile userInfo)
        {
            this.userInfo = userInfo;

            this.SetName(this.userInfo.userName);
            this.SetAvatar(userInfo.avatarIndex, userInfo.avatarBorderIndex);

            this.userInfo.RemoveCallback(BRINOLIO.Managers.SocialPlatforms.CallbackEventType.AvatarChanged, this.OnAvatarChanged);
            this.userInfo.AddCallback(BRINOLIO.Managers.SocialPlatforms.CallbackEventType.AvatarChanged, this.OnAvatarChanged);
        }

        private void OnAvatarChanged(BRINOLIO.Managers.SocialPlatforms.IProfile profile)
        {
            this.SetAvatar(profile.avatarIndex, profile.avatarBorderIndex);
        }

        /// <summary>
        /// Resolves the avatar through its linker on each call.
        /// </summary>
        public void SetAvatar(int avatarId, int avatarBorderId)
        {
            this.avatarLinker.Get(out this.avatar).SetInfo(avatarId, avatarBorderId);
        }

        /// <summary>
        /// Uses the first PlayerInfo whose colour equals color; nothing changes when there is no
        /// match or no flag image.
        /// </summary>
        public void SetColor(RaceInfo race, RaceInfo.PlayerColor color)
        {
            var playerInfo = DatabaseManager.GetFilteredFirst<PlayerInfo>(x => {
                return x.color == color;
            });

            if (this.playerFlag != null && playerInfo != null)
            {
                this.playerFlag.SetImage(playerInfo.flag);
            }
        }

        public void SetName(string name)
        {
            if (this.username != null) this.username.SetText(name);
        }

        public string GetName()
        {
            return this.username.GetText();
        }
    }
}
