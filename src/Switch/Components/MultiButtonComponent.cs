/*
 * Sets a caption and builds a list of buttons that all route to one click handler.
 */
namespace BRINOLIO.Switch.Components {
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class MultiButtonComponent : WindowComponent {

        public TextComponent text;
        public ListComponent list;

        public void SetInfo(LocalizationKey keyText, int buttonsCount, System.Action<ButtonComponent, int> onClick) {

            this.text.SetText(keyText);
            this.list.SetItems<ButtonComponent>(buttonsCount, (item, index) => {

                // The closure captures each button and its index, so the shared handler can tell
                // which one was pressed.
                item.SetCallback(() => onClick(item, index));

            });

        }

    }

}
