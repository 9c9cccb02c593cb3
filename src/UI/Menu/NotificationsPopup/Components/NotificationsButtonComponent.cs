using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.NotificationsPopup.Components {
    /// <summary>
    /// Button that opens the incoming notifications, with the number of notifications on it.
    /// </summary>
    public class NotificationsButtonComponent : ButtonComponent {

        public TextComponent counter;

        public void SetCount(int count) {
            this.counter.SetValue(count);
        }

    }
}
