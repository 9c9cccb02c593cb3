using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Loader.Loading {

    /// <summary>
    /// Base of the loading screen, the screen of the Loader function: returning ends the function
    /// and hands its routes to whoever called it.
    /// </summary>
    public class LoadingScreenBase : LayoutWindowType {

        public LoadingScreenBase() { }

        public void FlowFunctionReturn(bool reusable = false) {

            WindowSystem.CallFunction(this, reusable);

        }

    }

}
