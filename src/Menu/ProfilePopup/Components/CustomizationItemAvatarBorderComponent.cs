/*
 * Border cell that, besides its own border image, draws the local profile's current avatar in its
 * avatar image, so each border is previewed with the player's own avatar.
 */
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class CustomizationItemAvatarBorderComponent : CustomizationItemComponent {

        public ImageComponent avatar;
        
        public override void SetInfo(int itemId, AvatarsManager.Type type) {
            
            base.SetInfo(itemId, type);
            
            AvatarsManager.SetImage(this.avatar, AvatarsManager.Type.Image, SocialUtils.GetActive().GetLocalProfile().avatarIndex);

        }

    }

}
