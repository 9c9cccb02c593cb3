/*
 * A button used as one rating star, with a selected image that is shown or hidden to mark it.
 */
namespace BRINOLIO.UI.Functions.RateUs.RateUs.Components
{
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using System;

    public class StarComponent : ButtonComponent
    {

        public ImageComponent selected;

        public void SetCallback(int index, Action<int> callback)
        {
            // Converts the zero-based position to a one-based count, so tapping the first star
            // reports 1.
            this.SetCallback(() => callback(index + 1));
        }

        public void SelectStar()
        {
            this.selected.Show();
        }

        public void DeselectStar()
        {
            this.selected.Hide();
        }

    }
}
