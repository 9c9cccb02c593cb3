using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Gameplay.EndGame {

    /// <summary>
    /// End of the sample game. Its button (tag 0) starts the sample again from the root window.
    /// </summary>
    public class EndGameScreen : EndGameScreenBase {

        private ButtonComponent button;

        public EndGameScreen() : base() { }

        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent<ButtonComponent>(out this.button, (byte)0);
            this.button.SetCallback(() => {

                // As the error screen does: every window is closed and cleaned before the root
                // window is shown again.
                WindowSystem.HideAllAndClean(null, () => { WindowSystem.ShowRoot(); }, true, true);

            });

        }

    }

}
