using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Gameplay.GameplayView {

    /// <summary>
    /// Gameplay view screen: plays the side chosen in the main menu and opens its HUD.
    /// </summary>
    public class GameplayViewScreen : GameplayViewScreenBase {

        public Side side { get; private set; }

        public GameplayViewScreen() : base() { }

        public void OnParametersPass(Side side) {

            this.side = side;

        }

        public override void OnShowEnd() {

            base.OnShowEnd();

            // The HUD gets this view, so its controls act through the view's flows.
            this.FlowGameplayHUD(this);

        }

    }

}
