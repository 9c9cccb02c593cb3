using BRINOLIO.UI.Menu.NotificationsPopup;
using BRINOLIO.UI.Menu.NotificationsPopup.Components;

namespace BRINOLIO.UI.Menu.NotificationsReceiver {

    using UnityEngine;

    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Plugins.Flow;

    /// <summary>
    /// Base for NotificationsReceiverScreen, built on MenuContainer. Its only members are entry
    /// points that show or hide NotificationsPopupScreen through WindowSystemFlow. Every entry
    /// point is virtual, so a subclass can intercept a single variant without touching the rest.
    /// The eighteen public overloads form six modes, each in three shapes: no parameters, the three
    /// popup parameters, and an onInstance callback followed by the same three parameters. When
    /// parameters are given, they reach the popup only through OnParametersPass on the created
    /// window. Calling the parameterless form leaves the popup with whatever state it sets up on
    /// its own.
    /// </summary>
    public class NotificationsReceiverScreenBase : MenuContainer
    {
        #region FLOWS

        /// <summary>
        /// Window 'NotificationsPopup' creation. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(false, false, false); }

        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowHideNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(true, false, false); }
        
        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowWaitHideNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(true, true, false); }

        /// <summary>
        /// Window 'NotificationsPopup' creation asynchronously (in other thread). Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(false, false, true); }

        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncHideNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(true, false, true); }
        
        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncWaitHideNotificationsPopup() { return this.INTERNAL_FlowNotificationsPopup(true, true, true); }

        /// <summary>
        /// Window 'NotificationsPopup' creation. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(false, false, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' creation. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(false, false, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowHideNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, false, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowHideNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, false, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowWaitHideNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, true, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' hides if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowWaitHideNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, true, false, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        /// <summary>
        /// Window 'NotificationsPopup' creation asynchronously (in other thread). Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(false, false, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' creation asynchronously (in other thread). Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(false, false, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncHideNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, false, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncHideNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, false, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncWaitHideNotificationsPopup(NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, true, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect)); }

        /// <summary>
        /// Window 'NotificationsPopup' hides asynchronously (in other thread) if visible from any screen and wait for it until end. Generic type is for a Screen component class (use it for auto completion of methods).
        /// </summary>
        /// <param name="onInstance">Callback will be invoked after Screen was created but before parameters passed.</param><param name="selectedTab">This is a passed parameter of type BRINOLIO.UI.Menu.NotificationsPopup.NotificationsPopupScreen.TabView - value for passing.</param><param name="friendInvitable">This is a passed parameter of type System.Boolean - value for passing.</param><param name="onFriendSelect">This is a passed parameter of type System.Action`2[BRINOLIO.Managers.SocialPlatforms.IProfile,System.String] - value for passing.</param>
        /// <returns>New instance of Screen widget of type 'NotificationsPopupScreen'.</returns>
        public virtual NotificationsPopupScreen FlowAsyncWaitHideNotificationsPopup(System.Action<NotificationsPopupScreen> onInstance, NotificationsPopupScreen.TabView selectedTab, bool friendInvitable, System.Action<BRINOLIO.Managers.SocialPlatforms.IProfile, string> onFriendSelect) { return this.INTERNAL_FlowNotificationsPopup(true, true, true, (w) => w.OnParametersPass(selectedTab, friendInvitable, onFriendSelect), onInstance); }

        #region INTERNAL
        /// <summary>
        /// All eighteen overloads funnel here, so anything changed in this call affects every one
        /// of them. The flags combine as follows. All false shows the popup. Hide alone hides it.
        /// Hide with hideWait hides it and waits for the end. The async flag runs either of those
        /// asynchronously. In the shown callers hideWait is only ever true together with hide. The
        /// two integer arguments are handed unchanged to DoFlow and are shared by every overload.
        /// When no parameters are passed, both callbacks default to null. The return value is
        /// whatever DoFlow returns for NotificationsPopupScreen, with no null check here.
        /// </summary>
        private NotificationsPopupScreen INTERNAL_FlowNotificationsPopup(bool hide, bool hideWait, bool async, System.Action<NotificationsPopupScreen> onParametersPassCall = null, System.Action<NotificationsPopupScreen> onInstance = null) { return WindowSystemFlow.DoFlow<NotificationsPopupScreen>(this, 115, 113, hide, hideWait, onParametersPassCall, onInstance, async); }
        #endregion

        #endregion
    }
}
