/*
 * Lets the local player pick an avatar and an avatar border from two lists bound to the editable
 * local profile. On show it binds and redraws both lists and subscribes to the profile's avatar
 * and border change events. On hide it unsubscribes, so the handlers run only between show and
 * hide. Each handler rebinds from the changed profile and redraws the border list.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class CustomizationComponent : WindowComponent {
        
        public CustomizationListComponent avatars;
        public CustomizationListComponent avatarBorders;

        public override void OnShowBegin() {

            base.OnShowBegin();

            // SetInfo must come before Redraw, since Redraw reads the id array and selection that
            // SetInfo stores.
            this.SetInfo(SocialUtils.GetActive().GetLocalProfileForEdit());
            this.avatars.Redraw();
            this.avatarBorders.Redraw();

            SocialUtils.GetActive().GetLocalProfile().AddCallback(CallbackEventType.AvatarChanged, this.OnAvatarChanged);
            SocialUtils.GetActive().GetLocalProfile().AddCallback(CallbackEventType.AvatarBorderChanged, this.OnAvatarBorderChanged);

        }

        public override void OnHideBegin() {

            base.OnHideBegin();

            SocialUtils.GetActive().GetLocalProfile().RemoveCallback(CallbackEventType.AvatarChanged, this.OnAvatarChanged);
            SocialUtils.GetActive().GetLocalProfile().RemoveCallback(CallbackEventType.AvatarBorderChanged, this.OnAvatarBorderChanged);

        }

        private void OnAvatarChanged(IProfile profile) {

            this.SetInfo(profile as LocalProfile);
            // Border cells draw the local profile's current avatar, so the border list is redrawn
            // to show the new one.
            this.avatarBorders.Redraw();

        }

        private void OnAvatarBorderChanged(IProfile profile) {

            this.SetInfo(profile as LocalProfile);
            this.avatarBorders.Redraw();

        }

        public void SetInfo(LocalProfile editableProfile) {

            this.avatars.SetInfo(editableProfile.availableAvatars, editableProfile.avatarIndex, onItemDraw: (item, id) => {

                item.SetInfo(id, AvatarsManager.Type.Image);

            }, onChange: (newId) => {

                // Choosing a cell writes the new id to the editable profile captured here.
                editableProfile.SetAvatarIndex(newId);

            });

            this.avatarBorders.SetInfo(editableProfile.availableAvatarBorders, editableProfile.avatarBorderIndex, onItemDraw: (item, id) => {

                item.SetInfo(id, AvatarsManager.Type.Border);

            }, onChange: (newId) => {

                editableProfile.SetAvatarBorderIndex(newId);

            });

        }

    }

}
