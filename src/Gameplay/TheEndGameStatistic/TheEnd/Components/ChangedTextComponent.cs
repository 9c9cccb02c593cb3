/*
 * Shows an integer value and, for a nonzero change, an arrow icon plus the change's magnitude. A
 * rise uses upColor; a fall flips the icon vertically and uses downColor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class ChangedTextComponent : WindowComponent {

        public TextComponent value;

        public ImageComponent icon;

        public UIFlippable iconFlip;

        public TextComponent valueChange;
        
        public Color upColor;

        public Color downColor;

        public void SetInfo(int value, int changed) {

            this.value.SetValue(value);

            // A zero change hides the icon and the change text at once, so an unchanged value
            // shows no arrow.
            if (changed == 0) {

                this.icon.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
                this.valueChange.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
                
            } else {

                this.icon.Show(AppearanceParameters.Default().ReplaceImmediately(true));
                this.valueChange.Show(AppearanceParameters.Default().ReplaceImmediately(true));
            
                // Here changed is nonzero, so sign is 1 or -1. For example, changed = -12 flips
                // the icon, colors it downColor and shows 12.
                var sign = Mathf.Sign(changed);

                this.iconFlip.vertical = sign < 0f;
                this.icon.SetColor(sign > 0f ? this.upColor : this.downColor);
                this.valueChange.SetValue(Mathf.Abs(changed));
            }
        }

    }
}
