/*
 * Shows one statistic as a caption and a value, with zero shown as a hyphen instead of a formatted
 * number.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Profile.Statistics.Components
{
    public class StatisticGridItemComponent : WindowComponent
    {
        public TextComponent caption;
        public TextComponent value;

        public void SetValue(int value, LocalizationKey key, FullTextFormat textFormat)
        {
            // A zero value drops the number format so only the hyphen appears.
            if (value == 0)
            {
                this.value.SetFullTextFormat(FullTextFormat.None);
                this.value.SetHyphenSymbol();
            } else
            {
                this.value.SetFullTextFormat(textFormat);
                this.value.SetValue(value);
            }

            // The caption takes the value along with its key, even when the value is zero.
            this.caption.SetText(key, value);
        }

        /// <summary>
        /// This overload updates only the value; the caption is left as it was.
        /// </summary>
        public void SetValue(int value, FullTextFormat textFormat)
        {
            if (value == 0)
            {
                this.value.SetFullTextFormat(FullTextFormat.None);
                this.value.SetHyphenSymbol();
            }
            else
            {
                this.value.SetFullTextFormat(textFormat);
                this.value.SetValue(value);
            }
        }

    }
}
