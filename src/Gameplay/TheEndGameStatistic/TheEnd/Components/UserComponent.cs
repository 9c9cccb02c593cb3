/*
 * Shows a user's name and resolves the avatar subcomponent through its linker into the avatar
 * field, then passes it the avatar and border indexes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {
    
    public class UserComponent : WindowComponent {

        public LinkerComponent avatarLinker;

        private ProfileAvatarComponent avatar;

        public TextComponent username;

        public void SetInfo(UserInfoSocialBaseTO userInfo) {
            
            this.username.SetText(userInfo.name);
            this.avatarLinker.Get(ref this.avatar).SetInfo(userInfo.avatarIndex, userInfo.avatarBorderIndex);
        }
    }
}
