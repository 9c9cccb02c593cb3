using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Menu.NotificationsPopup {
    /// <summary>
    /// Flow base of the notifications popup (window 113): opens the loader and info functions.
    /// The popup is a desktop menu window, so it links to the menu's loader and info function
    /// nodes (193 and 194), the ones the settings screens open as well.
    /// </summary>
    public class NotificationsPopupScreenBase : MenuContainer {

        /// <summary>
        /// Route handle given to a loader callback, carrying the loader window and the index it
        /// finished with.
        /// </summary>
        public class FlowFunctionLoaderFunctionRoutes : WindowRoutes { public FlowFunctionLoaderFunctionRoutes(IFunctionIteration window, int index) : base(window, index) { } }
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction(System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds) { return this.INTERNAL_FlowFunctionLoaderFunction(false, false, onFunctionEnds); }
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction() { return this.INTERNAL_FlowFunctionLoaderFunction(false, false, null); }
        /// <summary>
        /// hideWait only counts when hide is true. In the wait branch the window is created in the
        /// hide callback, so the caller gets null back.
        /// </summary>
        private BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen INTERNAL_FlowFunctionLoaderFunction(bool hide, bool hideWait, System.Action<FlowFunctionLoaderFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen> onParametersPassCall = null) {
            var newWindow = default(BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen);
            var item = FlowSystem.GetAttachItem(113, 193);
            if (hide == true && hideWait == true) {
                this.Hide(() => {
                    if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index))), item, onParametersPassCall);
                    else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>)null, item, onParametersPassCall);
                    WindowSystem.OnDoTransition(item.index, 113, 193, hide);
                }, item);
            } else {
                if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionLoaderFunctionRoutes(w, index))), item, onParametersPassCall);
                else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>((System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>)null, item, onParametersPassCall);
                WindowSystem.OnDoTransition(item.index, 113, 193, hide);
                if (hide == true) this.Hide(item);
            }
            return newWindow;
        }

        /// <summary>
        /// Route handle given to an info callback, carrying the info window and the index it
        /// finished with.
        /// </summary>
        public class FlowFunctionInfoFunctionRoutes : WindowRoutes { public FlowFunctionInfoFunctionRoutes(IFunctionIteration window, int index) : base(window, index) { } }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) { return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds); }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction() { return this.INTERNAL_FlowFunctionInfoFunction(false, false, null); }
        private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null) {
            var newWindow = default(BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen);
            var item = FlowSystem.GetAttachItem(113, 194);
            if (hide == true && hideWait == true) {
                this.Hide(() => {
                    if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index))), item, onParametersPassCall);
                    else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>)null, item, onParametersPassCall);
                    WindowSystem.OnDoTransition(item.index, 113, 194, hide);
                }, item);
            } else {
                if (onFunctionEnds != null) newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => WindowSystem.RegisterFunctionCallback(w, (index) => onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index))), item, onParametersPassCall);
                else newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>)null, item, onParametersPassCall);
                WindowSystem.OnDoTransition(item.index, 113, 194, hide);
                if (hide == true) this.Hide(item);
            }
            return newWindow;
        }
        /// <summary>
        /// Plain string variants: the text is shown as given, not looked up as a localization key.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters) { return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => { w.OnParametersPass(messageType, text, textParameters); }); }

    }
}
