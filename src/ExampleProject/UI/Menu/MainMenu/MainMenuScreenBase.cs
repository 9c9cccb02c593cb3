using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace ExampleProject.UI.Menu.MainMenu {

    /// <summary>
    /// Base for the main menu screen (flow id 24). It calls the Loader function (function node 27,
    /// whose screen is the loading screen); when the function ends, its routes open the gameplay
    /// view (25) with the chosen side.
    /// </summary>
    public class MainMenuScreenBase : LayoutWindowType {

        public MainMenuScreenBase() { }

        /// <summary>
        /// Exits of the Loader function. They start from the function node, not from the menu.
        /// </summary>
        public class FlowFunctionLoaderRoutes : WindowRoutes {

            public FlowFunctionLoaderRoutes(IFunctionIteration window, int index) : base(window, index) { }

            public virtual ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen FlowGameplayView(ExampleProject.UI.Gameplay.GameplayView.Side side) {
                return this.INTERNAL_FlowGameplayView(hide: false, hideWait: false, @async: false, onParametersPassCall: (w) => { w.OnParametersPass(side); });
            }

            private ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen INTERNAL_FlowGameplayView(Boolean hide, Boolean hideWait, Boolean @async, Action<ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen> onParametersPassCall = null, Action<ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen> onInstance = null) {
                return WindowSystemFlow.DoFlow<ExampleProject.UI.Gameplay.GameplayView.GameplayViewScreen>(this, 27, 25, hide, hideWait, onParametersPassCall, onInstance, @async);
            }

        }

        public virtual ExampleProject.UI.Loader.Loading.LoadingScreen FlowHideFunctionLoader(Action<FlowFunctionLoaderRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionLoader(true, onFunctionEnds);
        }

        /// <summary>
        /// The end callback is registered on the new window as it is shown.
        /// </summary>
        private ExampleProject.UI.Loader.Loading.LoadingScreen INTERNAL_FlowFunctionLoader(Boolean hide, Action<FlowFunctionLoaderRoutes> onFunctionEnds, Action<ExampleProject.UI.Loader.Loading.LoadingScreen> onParametersPassCall = null) {

            var item = FlowSystem.GetAttachItem(24, 27);
            Action<ExampleProject.UI.Loader.Loading.LoadingScreen> onInstance = null;
            if (onFunctionEnds != null) {
                onInstance = (w) => { WindowSystem.RegisterFunctionCallback(w, (index) => { onFunctionEnds(new FlowFunctionLoaderRoutes(w, index)); }); };
            }

            var newWindow = WindowSystem.Show<ExampleProject.UI.Loader.Loading.LoadingScreen>(onInstance, item, onParametersPassCall);
            WindowSystem.OnDoTransition(item.index, 24, 27, hide);
            if (hide == true) this.Hide(item);

            return newWindow;

        }

    }

}
