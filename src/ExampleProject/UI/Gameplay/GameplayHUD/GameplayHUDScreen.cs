using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Gameplay.GameplayHUD {

    /// <summary>
    /// HUD over the gameplay view. Its button (tag 0) ends the game through the view.
    /// </summary>
    public class GameplayHUDScreen : GameplayHUDScreenBase {

        private ButtonComponent endButton;
        private ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen gameplay;

        public GameplayHUDScreen() : base() { }

        public void OnParametersPass(ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen gameplay) {

            this.gameplay = gameplay;

        }

        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent<ButtonComponent>(out this.endButton, (byte)0);
            // The callback reads gameplay only when the button is pressed, so OnParametersPass
            // must have run by then, or the press throws a NullReferenceException.
            this.endButton.SetCallback(() => { this.gameplay.FlowEndGame(); });

        }

    }

}
