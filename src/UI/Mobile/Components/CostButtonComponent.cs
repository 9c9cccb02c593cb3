/*
 * A button with a text field that shows the integer cost passed to SetInfo.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Components {
    public class CostButtonComponent : ButtonComponent {
        public TextComponent costValue;

        public void SetInfo(int value) {
            this.costValue.SetValue(value);
        }
    }
}
