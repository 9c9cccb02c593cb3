/*
 * Buy button that shows a card count such as x10 and a cost, and can set the cost without
 * animation.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.ShopCardPopup.Components {
    public class BuyCardButtonComponent : ButtonComponent {

        public TextComponent count;

        public void SetInfo(int count, int cost, bool immediately) {

            this.count.SetText(string.Format("x{0}", count));

            if (immediately == true) this.SetValueAnimate(false);

            this.SetValue(cost);

            if (immediately == true) this.SetValueAnimate(true);

        }

    }

}
