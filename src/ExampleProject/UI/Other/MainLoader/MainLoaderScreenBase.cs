using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Other.MainLoader {

    /// <summary>
    /// Base for the main loader screen, the root of the sample flow (flow id 21). It opens the
    /// user info window (22) and the A/B test node (23), whose one variant in this sample is the
    /// main menu (24).
    /// </summary>
    public class MainLoaderScreenBase : LayoutWindowType {

        public MainLoaderScreenBase() { }

        public virtual ExampleProject.UI.Other.UserInfo.UserInfoScreen FlowUserInfo() {
            return this.INTERNAL_FlowUserInfo(hide: false, hideWait: false, @async: false);
        }

        private ExampleProject.UI.Other.UserInfo.UserInfoScreen INTERNAL_FlowUserInfo(Boolean hide, Boolean hideWait, Boolean @async, Action<ExampleProject.UI.Other.UserInfo.UserInfoScreen> onParametersPassCall = null, Action<ExampleProject.UI.Other.UserInfo.UserInfoScreen> onInstance = null) {
            return WindowSystemFlow.DoFlow<ExampleProject.UI.Other.UserInfo.UserInfoScreen>(this, 21, 22, hide, hideWait, onParametersPassCall, onInstance, @async);
        }

        /// <summary>
        /// The A/B test node (23) has a single variant in this sample, so the flow goes straight on
        /// to the main menu; the callbacks get the window of that variant.
        /// </summary>
        public virtual WindowBase FlowHideABTest(Action<WindowBase> onParametersPassCall, Action<WindowBase> onInstance) {
            return this.INTERNAL_FlowABTest(hide: true, hideWait: false, @async: false, onParametersPassCall: onParametersPassCall, onInstance: onInstance);
        }

        private WindowBase INTERNAL_FlowABTest(Boolean hide, Boolean hideWait, Boolean @async, Action<WindowBase> onParametersPassCall, Action<WindowBase> onInstance) {
            return WindowSystemFlow.DoFlow<ExampleProject.UI.Menu.MainMenu.MainMenuScreen>(this, 21, 24, hide, hideWait,
                onParametersPassCall == null ? null : new Action<ExampleProject.UI.Menu.MainMenu.MainMenuScreen>((w) => { onParametersPassCall(w); }),
                onInstance == null ? null : new Action<ExampleProject.UI.Menu.MainMenu.MainMenuScreen>((w) => { onInstance(w); }),
                @async);
        }

    }

}
