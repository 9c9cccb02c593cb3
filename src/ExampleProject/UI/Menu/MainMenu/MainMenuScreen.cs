using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Menu.MainMenu {
    using Gameplay = ExampleProject.UI.Gameplay;

    /// <summary>
    /// Main menu screen
    /// </summary>
    public class MainMenuScreen : MainMenuScreenBase {

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuScreen() : base() { }

        /// <summary>
        /// This method calls one time when you try to get screen from pool the first time
        /// </summary>
        public override void OnInit() {

            base.OnInit();

            // Tag 5 picks White and tag 6 picks Black. Both go through Play.
            this.GetLayoutComponent<ButtonComponent>((LayoutTag)5).SetCallback(() => { this.Play(Gameplay.GameplayView.Side.White); });
            this.GetLayoutComponent<ButtonComponent>((LayoutTag)6).SetCallback(() => { this.Play(Gameplay.GameplayView.Side.Black); });
            
        }

        public void Play(Gameplay.GameplayView.Side side) {

            this.FlowHideFunctionLoader((routes) => {
                
                // Every window is hidden and cleaned first. The gameplay view opens only in the
                // completion callback, so it is not cleaned away with the rest.
                WindowSystem.HideAllAndClean(null, () => { routes.FlowGameplayView(side); }, false, true);
                
            });

        }

    }

}
