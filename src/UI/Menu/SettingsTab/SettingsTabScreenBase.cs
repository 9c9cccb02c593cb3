/*
 * Opens the loader screen or the info screen from this menu container, either beside it or in
 * place of it. Every public overload passes a hide mode, an optional end callback and an optional
 * parameter callback to one of two private builders. Each builder looks up a flow attach item for
 * a fixed id pair, shows the target window through WindowSystem with that item and reports the
 * transition under the same pair. Hide variants also hide this screen, and WaitHide variants show
 * the next window only from inside the callback given to Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using ME;
using System;
using UnityEngine.Events;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Types.ExtDataContainer.Types;
using BRINOLIO.UI.Menu.SettingsTab;
using UnityEngine.UI.Windows.Plugins.Flow;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Functions.LoaderFunction.Loader;

namespace BRINOLIO.UI.Menu.SettingsTab {
    /// <summary>
    /// Menu container that adds typed flow helpers for reaching the loader and info screens; every
    /// helper is virtual, so a derived screen can override any single entry point.
    /// </summary>
    public class SettingsTabScreenBase : MenuContainer {
        /// <summary>
        /// Result handed to a loader end callback; it passes the loader window and the index that
        /// window reported straight to WindowRoutes.
        /// </summary>
        public class FlowFunctionLoaderFunctionRoutes : WindowRoutes {

            public FlowFunctionLoaderFunctionRoutes(IFunctionIteration window, int index) : base(window, index) {}

        }
        /// <summary>
        /// Result handed to an info end callback, built the same way as the loader routes, from the
        /// info window and its reported index.
        /// </summary>
        public class FlowFunctionInfoFunctionRoutes : WindowRoutes {

            public FlowFunctionInfoFunctionRoutes(IFunctionIteration window, int index) : base(window, index) {}

        }
        /// <summary>
        /// Shows the loader and keeps this screen visible; onFunctionEnds is registered on the new
        /// loader and gets a routes object when the loader reports an index.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction(System.Action<SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionLoaderFunction(false, false, onFunctionEnds, null);
        }
        /// <summary>
        /// Shows the loader first and then hides this screen, without waiting between the two
        /// steps.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction(System.Action<SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionLoaderFunction(true, false, onFunctionEnds, null);
        }
        /// <summary>
        /// Hides this screen and shows the loader only from the Hide callback, so the returned
        /// reference is whatever that callback has assigned by the time Hide returns.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction(System.Action<SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionLoaderFunction(true, true, onFunctionEnds, null);
        }
        /// <summary>
        /// The no-argument loader variants behave like the three above but register no end
        /// callback, so nothing is told when the loader reports an index.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowFunctionLoaderFunction() {
            return INTERNAL_FlowFunctionLoaderFunction(false, false, null, null);
        }
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowHideFunctionLoaderFunction() {
            return INTERNAL_FlowFunctionLoaderFunction(true, false, null, null);
        }
        public virtual BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen FlowWaitHideFunctionLoaderFunction() {
            return INTERNAL_FlowFunctionLoaderFunction(true, true, null, null);
        }
        /// <summary>
        /// Shared loader builder; hide chooses whether this screen is hidden, and hideWait chooses
        /// whether the loader waits for that hide. hideWait without hide takes the else branch, so
        /// nothing is hidden.
        /// </summary>
        private BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen INTERNAL_FlowFunctionLoaderFunction(bool hide, bool hideWait, System.Action<SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen> onParametersPassCall = null) {
            BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen newWindow = null;
            // The same id pair is passed to OnDoTransition below; changing one without the other
            // would report a transition different from the item used to show the window.
            var item = FlowSystem.GetAttachItem(132, 193);
            // Waiting mode: everything, including the assignment of newWindow, runs inside the
            // Hide callback rather than directly in this method.
            if (hide == true && hideWait == true) {
                this.Hide(() => {
                    if (onFunctionEnds != null) {
                        // The first Show argument runs with the created window w, which lets the
                        // end callback be registered on that exact instance before anyone uses it.
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(w => {
                            // Each index the loader reports is wrapped with w into a routes object
                            // before onFunctionEnds is called.
                            WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    } else {
                        // Without an end callback no initializer is passed, but
                        // onParametersPassCall is still forwarded to Show.
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, item, onParametersPassCall);
                    }
                    // The transition is reported only after the new window has been requested,
                    // still inside the Hide callback.
                    WindowSystem.OnDoTransition(item.index, 132, 193, hide);
                }, item);
            } else {
                // Immediate mode: the loader is shown first, then the transition is reported, and
                // only after that is this screen hidden when hide is true.
                if (onFunctionEnds != null) {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(w => {
                            WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new SettingsTabScreenBase.FlowFunctionLoaderFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                } else {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>(null, item, onParametersPassCall);
                }
                WindowSystem.OnDoTransition(item.index, 132, 193, hide);
                // In hide mode this screen is hidden after the loader has already been shown, so
                // both can be on screen at once for a moment.
                if (hide == true) {
                    this.Hide(item);
                }
            }
            // In immediate mode this is the window Show returned; in waiting mode it holds the
            // value the Hide callback has set by this point, if any.
            return newWindow;
        }
        /// <summary>
        /// The six info variants without text mirror the loader ones: plain, hide afterwards, or
        /// hide first and show from the callback, each with or without an end callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, null);
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, null);
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, null);
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction() {
            return INTERNAL_FlowFunctionInfoFunction(false, false, null, null);
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction() {
            return INTERNAL_FlowFunctionInfoFunction(true, false, null, null);
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction() {
            return INTERNAL_FlowFunctionInfoFunction(true, true, null, null);
        }
        /// <summary>
        /// Shared info builder; it has the same branches and ordering as the loader builder and
        /// differs only in the target window type and in the second id of the pair.
        /// </summary>
        private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null) {
            BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen newWindow = null;
            // Second id differs from the loader's, so the info screen gets its own attach item and
            // transition record.
            var item = FlowSystem.GetAttachItem(132, 194);
            // Waiting mode again defers Show, the callback registration and the transition report
            // to the callback given to Hide.
            if (hide == true && hideWait == true) {
                this.Hide(() => {
                    if (onFunctionEnds != null) {
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w => {
                            WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    } else {
                        newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
                    }
                    // Reported with hide set to true here, because this branch is reached only
                    // when hide is true.
                    WindowSystem.OnDoTransition(item.index, 132, 194, hide);
                }, item);
            } else {
                if (onFunctionEnds != null) {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w => {
                            WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                } else {
                    newWindow = WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
                }
                // Immediate mode reports the transition with whatever hide value was passed,
                // before this screen is hidden.
                WindowSystem.OnDoTransition(item.index, 132, 194, hide);
                if (hide == true) {
                    this.Hide(item);
                }
            }
            return newWindow;
        }
        /// <summary>
        /// Text overloads build a parameter callback that Show receives together with the item; the
        /// key and the params array are captured by the closure and passed to OnParametersPass
        /// unchanged.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        /// <summary>
        /// The same text forwarding as the plain variant, but shown in hide mode: the info screen
        /// appears first, then this screen is hidden.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        /// <summary>
        /// Waiting hide mode: the parameter callback is built now but reaches Show only when the
        /// Hide callback runs.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        /// <summary>
        /// Same forwarding with no end callback, so the info screen gets the text but no caller is
        /// told when it reports an index.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(text, textParameters);
            }));
        }
        /// <summary>
        /// Adds a MessageType, which is forwarded with the text and its parameters through the
        /// three-argument OnParametersPass overload.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// MessageType overloads without an end callback; only the parameter callback and the hide
        /// mode are passed to the builder.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// Adds a closeable flag in front of the message type; all four values go to the
        /// four-argument OnParametersPass overload.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// Closeable variants without an end callback, again differing only in hide mode.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(closeable, messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// Takes a plain string instead of a LocalizationKey; the call resolves to the
        /// OnParametersPass overload that takes a string.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<SettingsTabScreenBase.FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// String-text variants with no end callback; as in every overload here, textParameters may
        /// be empty and is still passed as an array.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(false, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, false, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
        /// <summary>
        /// Waiting hide mode with string text and no end callback: this screen is hidden first and
        /// the info screen is shown from the Hide callback.
        /// </summary>
        public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return INTERNAL_FlowFunctionInfoFunction(true, true, null, onParametersPassCall: new System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
            w.OnParametersPass(messageType, text, textParameters);
            }));
        }
    }
    
}
