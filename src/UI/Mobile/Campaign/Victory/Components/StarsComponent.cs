/*
 * Shows up to maxValue stars and checks the first value of them. For example, with 5 stars, value
 * 2 and maxValue 3, stars 0–2 are shown, stars 0–1 are checked, and stars 3–4 are hidden.
 */
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Campaign.Victory.Components
{
    public class StarsComponent : WindowComponent
    {
        public LinkerComponent[] stars;

        public void SetValue(int value, int maxValue)
        {
            for (int i = 0; i < this.stars.Length; ++i)
            {
                this.stars[i].ShowHide(i < maxValue);
                this.stars[i].Get<CheckboxButtonComponent>().SetCheckedState(value > i);
            }
        }
    }
}
