using BRINOLIO.UI.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using Parameters = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters;

namespace BRINOLIO.BattlePreparing.Waiting.Components {
    /// <summary>
    /// Header of the waiting screen: the step the match preparation is at (searching, saving the
    /// hero, choosing a server, connecting), or nothing once the players are known.
    /// </summary>
    public class GameInfoComponent : WindowComponent {

        public TextComponent step;

        public void SetInfo(Parameters parameters, string step) {
            this.step.SetText(step);
        }

        public void SetInfo(Parameters parameters, LocalizationKey step) {
            this.step.SetText(step);
        }

    }
}
