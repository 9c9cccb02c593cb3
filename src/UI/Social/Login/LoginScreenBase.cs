/*
 * Opens the other windows reachable from a login-stage window through typed entry points: a guest
 * login screen, a top menu, a username screen, a notifications receiver, a main screen, an info
 * popup, a main switch screen, and three function windows for confirmation, info and text input.
 * Every public Flow method is a thin wrapper. It fixes three flags (hide, hideWait and, for plain
 * screens, async), may build a lambda that forwards its arguments to the new window's
 * OnParametersPass, and calls one private INTERNAL_ helper per target. Plain screens go through
 * WindowSystemFlow.DoFlow with a fixed integer pair. Function windows are shown directly with
 * WindowSystem.Show, using an attach item looked up by a pair, and can report their end through a
 * routes object. The name prefix selects the flags: Flow is (false, false, false), Hide sets hide,
 * WaitHide sets hide and hideWait, and Async sets async where a target offers it.
 */
using UnityEngine;
using BRINOLIO.UI.Menu.TopMenu;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Menu.MultiplayerCustomTab;
using BRINOLIO.UI.TvOS.Main;
using BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Social.Username;
using BRINOLIO.UI.Menu.NotificationsReceiver;
using BRINOLIO.UI.Functions.InputFieldFunction.InputField;
using BRINOLIO.UI.Social.GuestLogin;
using BRINOLIO.UI.Other.InfoPopup;
using BRINOLIO.UI.Switch.MainSwitch;
using BRINOLIO.Database;

namespace BRINOLIO.UI.Social.Login {
    /// <summary>
    /// Derives from SocialContainer, which must supply the two Hide overloads used by the function
    /// helpers: one takes a callback plus an attach item, the other takes only an attach item.
    /// Every Flow entry point is virtual, so a subclass can replace a single one while the private
    /// INTERNAL_ helpers and their fixed integer pairs stay shared by all wrappers.
    /// </summary>
    public class LoginScreenBase : SocialContainer {
        
        /// <summary>
        /// Routes object passed to a caller's onFunctionEnds when the confirmation function window
        /// ends. It adds no members and forwards its two constructor arguments to WindowRoutes, so
        /// any route handling lives in that base type.
        /// </summary>
        public class FlowFunctionAreYouSureFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
            
            /// <summary>
            /// Receives the function window and the index that WindowSystem passes to the
            /// registered function callback; neither value is checked or transformed here.
            /// </summary>
            public FlowFunctionAreYouSureFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : 
                    base(window, index) {
            }
        }
        
        /// <summary>
        /// Same shape as the confirmation routes type, but it is created only by the info function
        /// helper. Callers can therefore tell from the callback's parameter type which function
        /// window ended.
        /// </summary>
        public class FlowFunctionInfoFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
            
            public FlowFunctionInfoFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : 
                    base(window, index) {
            }
        }
        
        /// <summary>
        /// Routes type for the input field function. It is built in
        /// INTERNAL_FlowFunctionInputFieldFunction the same way the other two routes types are
        /// built in their helpers.
        /// </summary>
        public class FlowFunctionInputFieldFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes {
            
            public FlowFunctionInputFieldFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, int index) : 
                    base(window, index) {
            }
        }
        
        /// <summary>
        /// Plain guest login flow with all three flags false. No parameter callback is passed, so
        /// nothing in this class calls OnParametersPass on the guest login screen before DoFlow
        /// handles it.
        /// </summary>
        public virtual GuestLoginScreen FlowGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(false, false, false);
        }
        
        /// <summary>
        /// Hide variant: hide is true and hideWait stays false, and DoFlow receives exactly those
        /// values together with async false.
        /// </summary>
        public virtual GuestLoginScreen FlowHideGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant sets both hide and hideWait. In the function helpers further down, this
        /// same pair is the only combination that defers showing the new window into the Hide
        /// callback. Here both flags simply go to DoFlow.
        /// </summary>
        public virtual GuestLoginScreen FlowWaitHideGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(true, true, false);
        }
        
        /// <summary>
        /// Async variant: only the third flag is true. INTERNAL_FlowGuestLogin forwards it as the
        /// last argument of DoFlow.
        /// </summary>
        public virtual GuestLoginScreen FlowAsyncGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(false, false, true);
        }
        
        /// <summary>
        /// Async plus hide, with hideWait false; the flag tuple reaching DoFlow is (true, false,
        /// true).
        /// </summary>
        public virtual GuestLoginScreen FlowAsyncHideGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(true, false, true);
        }
        
        /// <summary>
        /// All three flags set; this is the only guest login wrapper that passes (true, true,
        /// true).
        /// </summary>
        public virtual GuestLoginScreen FlowAsyncWaitHideGuestLogin() {
            return this.INTERNAL_FlowGuestLogin(true, true, true);
        }
        
        /// <summary>
        /// Single funnel for guest login. It passes this window as the source, the fixed pair (8,
        /// 9), the flags and the two optional callbacks straight to DoFlow, and returns whatever
        /// DoFlow returns. The async flag is this method's third parameter but DoFlow's last
        /// argument, so keep that order when editing the call. Both callbacks default to null,
        /// which the parameterless wrappers rely on.
        /// </summary>
        private GuestLoginScreen INTERNAL_FlowGuestLogin(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Social.GuestLogin.GuestLoginScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Social.GuestLogin.GuestLoginScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<GuestLoginScreen>(this, 8, 9, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// First of the top menu entry points. The six parameterless wrappers mirror the guest
        /// login set, and all of them end in INTERNAL_FlowTopMenu with no parameter or instance
        /// callback.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu() {
            return this.INTERNAL_FlowTopMenu(false, false, false);
        }
        
        /// <summary>
        /// hide true, hideWait false, async false reach DoFlow with the pair (8, 76).
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu() {
            return this.INTERNAL_FlowTopMenu(true, false, false);
        }
        
        /// <summary>
        /// Both hide flags set, synchronous. The tuple (true, true, false) is the same one the
        /// WaitHide function helpers treat specially, but here DoFlow alone decides what it means.
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu() {
            return this.INTERNAL_FlowTopMenu(true, true, false);
        }
        
        /// <summary>
        /// Async only. The pair and source stay the same as in the synchronous variants; only the
        /// last DoFlow argument changes.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu() {
            return this.INTERNAL_FlowTopMenu(false, false, true);
        }
        
        /// <summary>
        /// Async with hide. Compared with FlowHideTopMenu, only the async flag differs.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu() {
            return this.INTERNAL_FlowTopMenu(true, false, true);
        }
        
        /// <summary>
        /// All flags true, with no callbacks, so the top menu receives no parameters from this
        /// call.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu() {
            return this.INTERNAL_FlowTopMenu(true, true, true);
        }
        
        /// <summary>
        /// Funnel for every top menu wrapper, including the parameterized overloads below. As a
        /// trace, FlowWaitHideTopMenu(tab, 2) ends as DoFlow(this, 8, 76, true, true, w =&gt;
        /// w.OnParametersPass(tab, 2), null, false). Any change to the pair here affects all
        /// thirty-six top menu wrappers at once.
        /// </summary>
        private TopMenuScreen INTERNAL_FlowTopMenu(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<TopMenuScreen>(this, 8, 76, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// Tab plus sub-index overload. The lambda captures selectedTab and subIndex and calls the
        /// two-argument OnParametersPass on the new TopMenuScreen. It is handed to DoFlow as
        /// onParametersPassCall, so the values are applied when DoFlow invokes that callback, not
        /// when this method runs.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// Same parameter lambda, plus the caller's onInstance forwarded unchanged as the separate
        /// instance callback. onInstance is the first parameter of this overload but the fifth
        /// argument of INTERNAL_FlowTopMenu, after the parameter lambda.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// Hide counterpart of the tab plus sub-index overload: flags (true, false, false), with
        /// the same captured values passed to OnParametersPass.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// Hide with both the parameter lambda and onInstance. Only the flag tuple distinguishes it
        /// from the plain onInstance overload above.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// WaitHide with tab and sub-index. For example, a sub-index of 0 is passed through as 0;
        /// this class neither validates nor clamps subIndex.
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// WaitHide plus onInstance. Both callbacks reach DoFlow together, the lambda as
        /// onParametersPassCall and the caller's delegate as onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// Async with tab and sub-index; the lambda body matches the synchronous overloads, and
        /// only the async flag is set.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// Async plus onInstance, with flags (false, false, true).
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// Async with hide, flags (true, false, true), forwarding tab and sub-index.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// Async with hide and an instance callback; the argument order to the helper is flags,
        /// then lambda, then onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// All flags set, with tab and sub-index captured for OnParametersPass.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            });
        }
        
        /// <summary>
        /// Last of the tab plus sub-index group: all flags true, plus onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab, int subIndex) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(selectedTab, subIndex);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only overloads call the single-argument OnParametersPass, so the top menu receives
        /// no sub-index from this path. C# overload resolution separates them from the ClientType
        /// overloads further down by parameter type alone.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only overload with onInstance, and flags all false.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only with hide set, forwarding just selectedTab.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only, hide set, plus onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only WaitHide: flags (true, true, false).
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only WaitHide with onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only async; the parameter lambda is identical to the synchronous one.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only async with onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only async with hide.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only async with hide and onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// Tab-only with every flag set.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(selectedTab);
            });
        }
        
        /// <summary>
        /// Tab-only with every flag set and onInstance; this closes the tab-only group.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, TopMenuScreen.Tab selectedTab) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(selectedTab);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType overloads pass a client type to a different OnParametersPass overload of
        /// TopMenuScreen. This signature spells out the full namespace, while the rest of the group
        /// uses the short name imported by the MultiplayerCustomTab using; both refer to the same
        /// type.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// ClientType with onInstance, flags all false.
        /// </summary>
        public virtual TopMenuScreen FlowTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(false, false, false, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType with hide set, hideWait false.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// ClientType with hide and onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, false, false, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType WaitHide, flags (true, true, false).
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// ClientType WaitHide with onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, true, false, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType async only.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// ClientType async with onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(false, false, true, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType async with hide.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// ClientType async with hide and onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, false, true, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// ClientType with all flags true.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(clientType);
            });
        }
        
        /// <summary>
        /// Final top menu overload: all flags true, a ClientType lambda, and onInstance.
        /// </summary>
        public virtual TopMenuScreen FlowAsyncWaitHideTopMenu(System.Action<BRINOLIO.UI.Menu.TopMenu.TopMenuScreen> onInstance, ClientType clientType) {
            return this.INTERNAL_FlowTopMenu(true, true, true, (w) => {
                w.OnParametersPass(clientType);
            }, onInstance);
        }
        
        /// <summary>
        /// Username entry points. The parameterless ones open the screen without passing a save
        /// callback, so in that case this class gives UsernameScreen nothing to call when a name is
        /// saved.
        /// </summary>
        public virtual UsernameScreen FlowUsername() {
            return this.INTERNAL_FlowUsername(false, false, false);
        }
        
        /// <summary>
        /// Hide variant for the username screen, flags (true, false, false).
        /// </summary>
        public virtual UsernameScreen FlowHideUsername() {
            return this.INTERNAL_FlowUsername(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant for the username screen.
        /// </summary>
        public virtual UsernameScreen FlowWaitHideUsername() {
            return this.INTERNAL_FlowUsername(true, true, false);
        }
        
        /// <summary>
        /// Async username flow without hiding.
        /// </summary>
        public virtual UsernameScreen FlowAsyncUsername() {
            return this.INTERNAL_FlowUsername(false, false, true);
        }
        
        /// <summary>
        /// Async with hide for the username screen.
        /// </summary>
        public virtual UsernameScreen FlowAsyncHideUsername() {
            return this.INTERNAL_FlowUsername(true, false, true);
        }
        
        /// <summary>
        /// Async WaitHide for the username screen.
        /// </summary>
        public virtual UsernameScreen FlowAsyncWaitHideUsername() {
            return this.INTERNAL_FlowUsername(true, true, true);
        }
        
        /// <summary>
        /// Funnel for the username screen with the fixed pair (8, 89), built the same way as the
        /// other DoFlow helpers. Only the pair and the generic type distinguish it from them.
        /// </summary>
        private UsernameScreen INTERNAL_FlowUsername(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<UsernameScreen>(this, 8, 89, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// The onNameSave delegate is handed to the window through OnParametersPass and is not
        /// invoked here. When, and whether, it receives a string is decided by UsernameScreen.
        /// </summary>
        public virtual UsernameScreen FlowUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(false, false, false, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// onNameSave plus onInstance, both reaching DoFlow through INTERNAL_FlowUsername.
        /// </summary>
        public virtual UsernameScreen FlowUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(false, false, false, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// Hide variant that forwards onNameSave.
        /// </summary>
        public virtual UsernameScreen FlowHideUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, false, false, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// Hide variant with onNameSave and onInstance.
        /// </summary>
        public virtual UsernameScreen FlowHideUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, false, false, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// WaitHide variant that forwards onNameSave.
        /// </summary>
        public virtual UsernameScreen FlowWaitHideUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, true, false, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// WaitHide variant with onNameSave and onInstance.
        /// </summary>
        public virtual UsernameScreen FlowWaitHideUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, true, false, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// Async variant that forwards onNameSave.
        /// </summary>
        public virtual UsernameScreen FlowAsyncUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(false, false, true, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// Async variant with onNameSave and onInstance.
        /// </summary>
        public virtual UsernameScreen FlowAsyncUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(false, false, true, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// Async with hide, forwarding onNameSave.
        /// </summary>
        public virtual UsernameScreen FlowAsyncHideUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, false, true, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// Async with hide, onNameSave and onInstance.
        /// </summary>
        public virtual UsernameScreen FlowAsyncHideUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, false, true, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// All flags set, forwarding onNameSave.
        /// </summary>
        public virtual UsernameScreen FlowAsyncWaitHideUsername(System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, true, true, (w) => {
                w.OnParametersPass(onNameSave);
            });
        }
        
        /// <summary>
        /// All flags set, with onNameSave and onInstance; this is the last username overload.
        /// </summary>
        public virtual UsernameScreen FlowAsyncWaitHideUsername(System.Action<BRINOLIO.UI.Social.Username.UsernameScreen> onInstance, System.Action<string> onNameSave) {
            return this.INTERNAL_FlowUsername(true, true, true, (w) => {
                w.OnParametersPass(onNameSave);
            }, onInstance);
        }
        
        /// <summary>
        /// Notifications receiver entry points. They have no parameterized overloads, so these six
        /// wrappers are the whole interface for this target.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(false, false, false);
        }
        
        /// <summary>
        /// Hide variant for the notifications receiver.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowHideNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant for the notifications receiver.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowWaitHideNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(true, true, false);
        }
        
        /// <summary>
        /// Async variant for the notifications receiver.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowAsyncNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(false, false, true);
        }
        
        /// <summary>
        /// Async with hide for the notifications receiver.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowAsyncHideNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(true, false, true);
        }
        
        /// <summary>
        /// Async WaitHide for the notifications receiver.
        /// </summary>
        public virtual NotificationsReceiverScreen FlowAsyncWaitHideNotificationsReceiver() {
            return this.INTERNAL_FlowNotificationsReceiver(true, true, true);
        }
        
        /// <summary>
        /// Funnel for the notifications receiver with the fixed pair (8, 115). The parameter
        /// callback is always null from the shown wrappers, but the optional parameters are kept to
        /// match the other helpers.
        /// </summary>
        private NotificationsReceiverScreen INTERNAL_FlowNotificationsReceiver(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.NotificationsReceiver.NotificationsReceiverScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<NotificationsReceiverScreen>(this, 8, 115, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// Main screen entry points. They pass no parameters, and this MainScreen type is the one
        /// from the TvOS.Main namespace imported above.
        /// </summary>
        public virtual MainScreen FlowMain() {
            return this.INTERNAL_FlowMain(false, false, false);
        }
        
        /// <summary>
        /// Hide variant for the main screen.
        /// </summary>
        public virtual MainScreen FlowHideMain() {
            return this.INTERNAL_FlowMain(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant for the main screen.
        /// </summary>
        public virtual MainScreen FlowWaitHideMain() {
            return this.INTERNAL_FlowMain(true, true, false);
        }
        
        /// <summary>
        /// Async variant for the main screen.
        /// </summary>
        public virtual MainScreen FlowAsyncMain() {
            return this.INTERNAL_FlowMain(false, false, true);
        }
        
        /// <summary>
        /// Async with hide for the main screen.
        /// </summary>
        public virtual MainScreen FlowAsyncHideMain() {
            return this.INTERNAL_FlowMain(true, false, true);
        }
        
        /// <summary>
        /// Async WaitHide for the main screen.
        /// </summary>
        public virtual MainScreen FlowAsyncWaitHideMain() {
            return this.INTERNAL_FlowMain(true, true, true);
        }
        
        /// <summary>
        /// Funnel for the main screen with the fixed pair (8, 148).
        /// </summary>
        private MainScreen INTERNAL_FlowMain(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.TvOS.Main.MainScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.TvOS.Main.MainScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<MainScreen>(this, 8, 148, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// Info popup entry points. The parameterless forms open the popup without
        /// OnParametersPass, and two overload families below supply content.
        /// </summary>
        public virtual InfoPopupScreen FlowInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(false, false, false);
        }
        
        /// <summary>
        /// Hide variant for the info popup without content.
        /// </summary>
        public virtual InfoPopupScreen FlowHideInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant for the info popup without content.
        /// </summary>
        public virtual InfoPopupScreen FlowWaitHideInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(true, true, false);
        }
        
        /// <summary>
        /// Async variant for the info popup without content.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(false, false, true);
        }
        
        /// <summary>
        /// Async with hide for the info popup.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncHideInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(true, false, true);
        }
        
        /// <summary>
        /// Async WaitHide for the info popup.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncWaitHideInfoPopup() {
            return this.INTERNAL_FlowInfoPopup(true, true, true);
        }
        
        /// <summary>
        /// Funnel for the info popup with the fixed pair (8, 191). Both content families below go
        /// through here with a lambda as onParametersPassCall.
        /// </summary>
        private InfoPopupScreen INTERNAL_FlowInfoPopup(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<InfoPopupScreen>(this, 8, 191, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// Content from an InfoPopupSourceInfo plus format values. Because textParams is a params
        /// array, calling FlowInfoPopup(info) yields an empty array rather than null. An explicit
        /// null argument passes through as null, and the lambda captures the same array object.
        /// </summary>
        public virtual InfoPopupScreen FlowInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(false, false, false, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// Source info with onInstance. The params array stays last, so onInstance and info must
        /// come before it.
        /// </summary>
        public virtual InfoPopupScreen FlowInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(false, false, false, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// Hide variant with source info and text parameters.
        /// </summary>
        public virtual InfoPopupScreen FlowHideInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, false, false, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// Hide variant with source info, text parameters and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, false, false, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// WaitHide variant with source info.
        /// </summary>
        public virtual InfoPopupScreen FlowWaitHideInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, true, false, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// WaitHide variant with source info and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowWaitHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, true, false, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// Async variant with source info.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(false, false, true, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// Async variant with source info and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(false, false, true, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// Async with hide, source info.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncHideInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, false, true, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// Async with hide, source info and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, false, true, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// All flags set, source info.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncWaitHideInfoPopup(BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, true, true, (w) => {
                w.OnParametersPass(info, textParams);
            });
        }
        
        /// <summary>
        /// All flags set, source info and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncWaitHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, BRINOLIO.Database.InfoPopupSourceInfo info, params object[] textParams) {
            return this.INTERNAL_FlowInfoPopup(true, true, true, (w) => {
                w.OnParametersPass(info, textParams);
            }, onInstance);
        }
        
        /// <summary>
        /// Explicit content overloads take three localization keys and an image. They are forwarded
        /// in the order header, text, button, image to the four-argument OnParametersPass, so
        /// swapping arguments at a call site swaps them on screen.
        /// </summary>
        public virtual InfoPopupScreen FlowInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(false, false, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// Explicit content with onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(false, false, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// Hide variant with explicit content.
        /// </summary>
        public virtual InfoPopupScreen FlowHideInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, false, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// Hide variant with explicit content and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, false, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// WaitHide variant with explicit content.
        /// </summary>
        public virtual InfoPopupScreen FlowWaitHideInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, true, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// WaitHide variant with explicit content and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowWaitHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, true, false, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// Async variant with explicit content.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(false, false, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// Async variant with explicit content and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(false, false, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// Async with hide, explicit content.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncHideInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, false, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// Async with hide, explicit content and onInstance.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, false, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// All flags set, explicit content.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncWaitHideInfoPopup(LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, true, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            });
        }
        
        /// <summary>
        /// All flags set, explicit content and onInstance; this is the last info popup overload.
        /// </summary>
        public virtual InfoPopupScreen FlowAsyncWaitHideInfoPopup(System.Action<BRINOLIO.UI.Other.InfoPopup.InfoPopupScreen> onInstance, LocalizationKey header, LocalizationKey text, LocalizationKey button, ResourceAuto image) {
            return this.INTERNAL_FlowInfoPopup(true, true, true, (w) => {
                w.OnParametersPass(header, text, button, image);
            }, onInstance);
        }
        
        /// <summary>
        /// Main switch entry points. They pass no parameters and follow the same six-flag pattern.
        /// </summary>
        public virtual MainSwitchScreen FlowMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(false, false, false);
        }
        
        /// <summary>
        /// Hide variant for the main switch screen.
        /// </summary>
        public virtual MainSwitchScreen FlowHideMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(true, false, false);
        }
        
        /// <summary>
        /// WaitHide variant for the main switch screen.
        /// </summary>
        public virtual MainSwitchScreen FlowWaitHideMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(true, true, false);
        }
        
        /// <summary>
        /// Async variant for the main switch screen.
        /// </summary>
        public virtual MainSwitchScreen FlowAsyncMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(false, false, true);
        }
        
        /// <summary>
        /// Async with hide for the main switch screen.
        /// </summary>
        public virtual MainSwitchScreen FlowAsyncHideMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(true, false, true);
        }
        
        /// <summary>
        /// Async WaitHide for the main switch screen.
        /// </summary>
        public virtual MainSwitchScreen FlowAsyncWaitHideMainSwitch() {
            return this.INTERNAL_FlowMainSwitch(true, true, true);
        }
        
        /// <summary>
        /// Funnel for the main switch screen with the fixed pair (8, 252), the last DoFlow helper
        /// in this class.
        /// </summary>
        private MainSwitchScreen INTERNAL_FlowMainSwitch(bool hide, bool hideWait, bool @async, System.Action<BRINOLIO.UI.Switch.MainSwitch.MainSwitchScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.MainSwitch.MainSwitchScreen> onInstance = null) {
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<MainSwitchScreen>(this, 8, 252, hide, hideWait, onParametersPassCall, onInstance, @async);
        }
        
        /// <summary>
        /// Confirmation function entry points. Unlike the screens above, function windows have no
        /// async variants, and onFunctionEnds is how the caller learns that the function ended and
        /// through which index.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds);
        }
        
        /// <summary>
        /// Hide variant: the helper takes its non-waiting branch and hides this window after
        /// showing the confirmation window.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds);
        }
        
        /// <summary>
        /// WaitHide variant: the helper takes its waiting branch, so the returned reference may be
        /// null (see the helper).
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds);
        }
        
        /// <summary>
        /// The overloads without onFunctionEnds pass null, and the helper then registers no
        /// function callback.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction() {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null);
        }
        
        /// <summary>
        /// Hide without an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction() {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null);
        }
        
        /// <summary>
        /// WaitHide without an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction() {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null);
        }
        
        /// <summary>
        /// Shows the confirmation function window itself instead of calling DoFlow. It has two
        /// paths chosen by the flags; in each, onFunctionEnds decides whether a function callback
        /// is registered, and the attach item ties Show, Hide and the transition together.
        /// </summary>
        private AreYouSureScreen INTERNAL_FlowFunctionAreYouSureFunction(bool hide, bool hideWait, System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen> onParametersPassCall = null) {
            // Captured by the lambdas below, so it can be assigned from inside the Hide callback.
            BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen newWindow = null;
            // Resolves the attach item once for this call from the pair (8, 53). The same item
            // goes to Show and to Hide, and its index goes to OnDoTransition.
            AttachItem item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(8, 53);
            // True only when both flags are set, that is, for the WaitHide wrappers. The plain
            // wrappers (false, false) and the Hide wrappers (true, false) take the else branch.
            if ((hide && (hideWait != false))) {
                // The show step is wrapped in the callback given to Hide, so the function window
                // is created only when Hide invokes it. newWindow therefore stays null at the
                // return below unless Hide has already run the callback by then. Callers on this
                // path can reach the window through onParametersPassCall or the routes object.
                this.Hide(() => {
                    if ((onFunctionEnds != null)) {
                        // The initializer lambda receives the new function window as w. The routes
                        // object therefore wraps that window, not this login window.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((w) => {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                // index is whatever WindowSystem passes when the function reports
                                // its end, and it is forwarded unchanged.
                                onFunctionEnds(new LoginScreenBase.FlowFunctionAreYouSureFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    }
                    else {
                        // With no onFunctionEnds, Show gets a null initializer, so no function
                        // callback is registered for this window.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, item, onParametersPassCall);
                    }
                    // Called after Show with the item's index and the same (8, 53) pair used for
                    // GetAttachItem. Changing one pair without the other would make the lookup and
                    // the transition refer to different entries.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 53, hide);
                }, item);
            }
            else {
                // Non-waiting path: the function window is requested immediately, so newWindow
                // holds Show's result before returning.
                if ((onFunctionEnds != null)) {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new LoginScreenBase.FlowFunctionAreYouSureFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                }
                else {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(null, item, onParametersPassCall);
                }
                // hide is false for the plain wrappers and true for the Hide wrappers, and it
                // reaches OnDoTransition unchanged in both branches.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 53, hide);
                // For the Hide wrappers, this window is hidden only after Show and the transition
                // call, so the new window has already been requested when hiding starts.
                if (hide) {
                    this.Hide(item);
                }
            }
            // On the non-waiting path this is Show's result. On the waiting path it depends on
            // whether the Hide callback has already run.
            return newWindow;
        }
        
        /// <summary>
        /// Text-only confirmation with an end callback; the single key goes to the one-argument
        /// OnParametersPass.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// Hide variant with text and an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text and an end callback, so the parameters are applied only once
        /// the deferred Show runs.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// Text-only confirmation with no end callback, so the caller is not told how the function
        /// ended.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// Hide variant with text and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) => {
                w.OnParametersPass(text);
            });
        }
        
        /// <summary>
        /// Text plus custom yes and no labels, forwarded in the order text, yes, no.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// Hide variant with text, yes and no.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text, yes and no.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// Text, yes and no without an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// Hide variant with text, yes and no, and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text, yes and no, and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) => {
                w.OnParametersPass(text, yes, no);
            });
        }
        
        /// <summary>
        /// Header plus text with an end callback. This has the same arity as some other two-key
        /// calls, so the order header, text must be kept.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// Hide variant with header and text.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// WaitHide variant with header and text.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// Header and text without an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// Hide variant with header and text and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// WaitHide variant with header and text and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) => {
                w.OnParametersPass(header, text);
            });
        }
        
        /// <summary>
        /// Full confirmation content (header, text, yes, no) with an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }
        
        /// <summary>
        /// Hide variant with full content.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }
        
        /// <summary>
        /// WaitHide variant with full content.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }
        
        /// <summary>
        /// Full content without an end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }
        
        /// <summary>
        /// Hide variant with full content and no end callback.
        /// </summary>
        public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }
        
        /// <summary>
        /// WaitHide variant with full content and no end callback; this is the last confirmation
        /// overload.
        /// </summary>
        public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(LocalizationKey header, LocalizationKey text, LocalizationKey yes, LocalizationKey no) {
            return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) => {
                w.OnParametersPass(header, text, yes, no);
            });
        }

        /// <summary>
        /// Info function entry points. They follow the confirmation pattern, with
        /// FlowFunctionInfoFunctionRoutes as the end callback's argument.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds);
        }
        
        /// <summary>
        /// Hide variant for the info function with an end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds);
        }
        
        /// <summary>
        /// WaitHide variant for the info function with an end callback.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds);
        }
        
        /// <summary>
        /// Info function without an end callback.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction() {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, null);
        }
        
        /// <summary>
        /// Hide variant without an end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction() {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, null);
        }
        
        /// <summary>
        /// WaitHide variant without an end callback.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction() {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, null);
        }
        
        /// <summary>
        /// Same two-path structure as the confirmation helper, but with the pair (8, 58) and
        /// InfoScreen as the window type. The waiting path can likewise return null if Hide defers
        /// its callback.
        /// </summary>
        private InfoScreen INTERNAL_FlowFunctionInfoFunction(bool hide, bool hideWait, System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null) {
            BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen newWindow = null;
            // One attach item per call, shared by Show, Hide and OnDoTransition on both paths.
            AttachItem item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(8, 58);
            // Both flags set selects the deferred path, exactly as in the confirmation helper.
            if ((hide && (hideWait != false))) {
                // The function window is created inside the Hide callback, so newWindow is
                // assigned only when that callback runs.
                this.Hide(() => {
                    if ((onFunctionEnds != null)) {
                        // Registers the end callback on the new InfoScreen; w is that window.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new LoginScreenBase.FlowFunctionInfoFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    }
                    else {
                        // No end callback, so Show receives a null initializer.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
                    }
                    // The transition uses the same (8, 58) pair as GetAttachItem above.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 58, hide);
                }, item);
            }
            else {
                // Immediate path for the plain and Hide wrappers.
                if ((onFunctionEnds != null)) {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new LoginScreenBase.FlowFunctionInfoFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                }
                else {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(null, item, onParametersPassCall);
                }
                // hide is passed through, and this window is hidden afterwards only if it is true.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 58, hide);
                // This runs after Show, so the info window is already requested before this window
                // hides.
                if (hide) {
                    this.Hide(item);
                }
            }
            return newWindow;
        }
        
        /// <summary>
        /// Localization key plus format values with an end callback. A call without extra values
        /// yields an empty textParameters array.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with key and values.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with key and values.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// Key and values without an end callback.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with key and values and no end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with key and values and no end callback.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {
                w.OnParametersPass(text, textParameters);
            });
        }
        
        /// <summary>
        /// Adds a MessageType before the text. It is forwarded first to the three-argument
        /// OnParametersPass.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with message type.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with message type.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Message type and key without an end callback.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with message type and no end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with message type and no end callback.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Adds a closeable flag in front. The screen receives it as the first of four
        /// OnParametersPass arguments, and this class applies no default.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with closeable.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with closeable.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Closeable variant without an end callback.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with closeable and no end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with closeable and no end callback.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(bool closeable, MessageType messageType, LocalizationKey text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {
                w.OnParametersPass(closeable, messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Raw string text instead of a localization key. C# picks this overload when the argument
        /// is a string, so a string literal is not routed through the LocalizationKey overloads.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with raw string text.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with raw string text.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Raw string text without an end callback.
        /// </summary>
        public virtual InfoScreen FlowFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(false, false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// Hide variant with raw string text and no end callback.
        /// </summary>
        public virtual InfoScreen FlowHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, false, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }
        
        /// <summary>
        /// WaitHide variant with raw string text and no end callback; this is the last info
        /// function overload.
        /// </summary>
        public virtual InfoScreen FlowWaitHideFunctionInfoFunction(MessageType messageType, string text, params object[] textParameters) {
            return this.INTERNAL_FlowFunctionInfoFunction(true, true, null, (w) => {
                w.OnParametersPass(messageType, text, textParameters);
            });
        }

        /// <summary>
        /// Input field function entry points. The caller receives
        /// FlowFunctionInputFieldFunctionRoutes when the function ends.
        /// </summary>
        public virtual InputFieldScreen FlowFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(false, false, onFunctionEnds);
        }
        
        /// <summary>
        /// Hide variant for the input field with an end callback.
        /// </summary>
        public virtual InputFieldScreen FlowHideFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, false, onFunctionEnds);
        }
        
        /// <summary>
        /// WaitHide variant for the input field with an end callback.
        /// </summary>
        public virtual InputFieldScreen FlowWaitHideFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, true, onFunctionEnds);
        }
        
        /// <summary>
        /// Input field without an end callback.
        /// </summary>
        public virtual InputFieldScreen FlowFunctionInputFieldFunction() {
            return this.INTERNAL_FlowFunctionInputFieldFunction(false, false, null);
        }
        
        /// <summary>
        /// Hide variant without an end callback.
        /// </summary>
        public virtual InputFieldScreen FlowHideFunctionInputFieldFunction() {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, false, null);
        }
        
        /// <summary>
        /// WaitHide variant without an end callback.
        /// </summary>
        public virtual InputFieldScreen FlowWaitHideFunctionInputFieldFunction() {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, true, null);
        }
        
        /// <summary>
        /// Same two-path structure as the other function helpers, with the pair (8, 69) and
        /// InputFieldScreen as the window type.
        /// </summary>
        private InputFieldScreen INTERNAL_FlowFunctionInputFieldFunction(bool hide, bool hideWait, System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds, System.Action<BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen> onParametersPassCall = null) {
            BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen newWindow = null;
            // The attach item for (8, 69) is shared by Show, Hide and the transition.
            AttachItem item = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(8, 69);
            // Only the WaitHide wrappers reach this deferred branch.
            if ((hide && (hideWait != false))) {
                // The show happens inside the Hide callback, so the returned value depends on when
                // Hide runs it.
                this.Hide(() => {
                    if ((onFunctionEnds != null)) {
                        // Registers the end callback, which wraps the input field window and the
                        // reported index.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen>((w) => {
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                                onFunctionEnds(new LoginScreenBase.FlowFunctionInputFieldFunctionRoutes(w, index));
                            });
                        }, item, onParametersPassCall);
                    }
                    else {
                        // No end callback, so no function callback is registered.
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen>(null, item, onParametersPassCall);
                    }
                    // The transition pair matches the lookup pair (8, 69).
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 69, hide);
                }, item);
            }
            else {
                // Immediate path: Show runs before anything is hidden.
                if ((onFunctionEnds != null)) {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen>((w) => {
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) => {
                            onFunctionEnds(new LoginScreenBase.FlowFunctionInputFieldFunctionRoutes(w, index));
                        });
                    }, item, onParametersPassCall);
                }
                else {
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InputFieldFunction.InputField.InputFieldScreen>(null, item, onParametersPassCall);
                }
                // hide is passed through to the transition unchanged.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 8, 69, hide);
                // This window is hidden only after the input field has been requested.
                if (hide) {
                    this.Hide(item);
                }
            }
            return newWindow;
        }
        
        /// <summary>
        /// Initial text and placeholder are forwarded in that order. Both are plain strings, so
        /// swapping them at a call site compiles without error.
        /// </summary>
        public virtual InputFieldScreen FlowFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds, string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(false, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
        
        /// <summary>
        /// Hide variant with text and placeholder.
        /// </summary>
        public virtual InputFieldScreen FlowHideFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds, string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, false, onFunctionEnds, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text and placeholder.
        /// </summary>
        public virtual InputFieldScreen FlowWaitHideFunctionInputFieldFunction(System.Action<FlowFunctionInputFieldFunctionRoutes> onFunctionEnds, string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, true, onFunctionEnds, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
        
        /// <summary>
        /// Text and placeholder without an end callback, so the entered value is not reported back
        /// through routes here.
        /// </summary>
        public virtual InputFieldScreen FlowFunctionInputFieldFunction(string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(false, false, null, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
        
        /// <summary>
        /// Hide variant with text and placeholder and no end callback.
        /// </summary>
        public virtual InputFieldScreen FlowHideFunctionInputFieldFunction(string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, false, null, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
        
        /// <summary>
        /// WaitHide variant with text and placeholder and no end callback; this is the final entry
        /// point in the class.
        /// </summary>
        public virtual InputFieldScreen FlowWaitHideFunctionInputFieldFunction(string text, string placeHolder) {
            return this.INTERNAL_FlowFunctionInputFieldFunction(true, true, null, (w) => {
                w.OnParametersPass(text, placeHolder);
            });
        }
    }
}
