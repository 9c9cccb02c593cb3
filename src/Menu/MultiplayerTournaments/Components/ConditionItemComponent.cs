/*
 * Shows one tournament condition's text as an item in the tournament panel's condition list.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerTournaments.Components {
    public class ConditionItemComponent : WindowComponent {

        public TextComponent text;

        public void SetText(string text) {

            this.text.SetText(text);

        }

    }
}
