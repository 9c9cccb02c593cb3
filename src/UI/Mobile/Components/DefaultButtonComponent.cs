/*
 * Button with a counter badge: SetCount shows the badge only for positive values and always writes
 * the number into it.
 */
namespace BRINOLIO.UI.Mobile.Components {

    using UnityEngine.UI.Windows.Components;
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine.UI.Windows;

    public class DefaultButtonComponent : ButtonComponent {

        public TextComponent buble;

        public void SetCount(int value) {
            this.buble.ShowHide(value > 0);
            this.buble.SetValue(value);
        }
        
    }

}
