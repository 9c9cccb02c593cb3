/*
 * Selectable customization cell whose image is set by the avatars manager from an item id and an
 * image type.
 */
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class CustomizationItemComponent : ButtonComponent {

        public virtual void SetInfo(int itemId, AvatarsManager.Type type) {

            AvatarsManager.SetImage(this, type, itemId);
            
        }

    }

}
