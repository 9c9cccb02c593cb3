/*
 * Binds one arena condition entry to a list row by copying its icon into the image component and
 * its text into the text component.
 */
using BRINOLIO.Database.Arena;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ArenaTab.Components {
    public class ArenaConditionComponent : WindowComponent {
        #region Fields
        public ImageComponent icon;
        public TextComponent text;
        #endregion

        #region Methods
        public void SetInfo(ArenaConditionInfo condition) {
            icon.SetImage(condition.icon);
            text.SetText(condition.text);
        }
        #endregion
    }
}
