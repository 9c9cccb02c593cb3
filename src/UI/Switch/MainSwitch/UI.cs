/*
 * Defines the top-level switch menu screen and the navigation from it into four areas. For each of
 * CampaignEpisodeSelection, Library, Profile and MultiplayerModeSelection, MainSwitchScreenBase
 * offers six public Flow variants. They differ only in the hide, hideWait and async flags and all
 * end in a private INTERNAL_Flow method that calls WindowSystemFlow.DoFlow. MainSwitchScreen looks
 * up three MultiButtonComponent buttons by layout tag in OnInit, and on every OnShowBegin binds
 * each to a localization key, a number and a click handler. The handlers only log the pressed
 * button and index.
 */
using System;
using BRINOLIO.Switch.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Modules.Input;
using UnityEngine.UI.Windows.Modules.SystemConsole;
using UnityEngine.UI.Windows.Modules.UserAccounts;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.Switch.MainSwitch {
    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class MainSwitchScreenBase : BRINOLIO.UI.Switch.SwitchContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward episode selection: INTERNAL_FlowCampaignEpisodeSelection(true,
        /// false, false).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowHideCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(true, false, false, null, null); }
        /// <summary>
        /// Wait-hide variant. hide must be true for hideWait to appear in any wrapper.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowWaitHideCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant. The menu is not hidden by the flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowAsyncCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(false, false, true, null, null); }
        /// <summary>
        /// Async with hide.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowAsyncHideCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags. For example, this becomes DoFlow(this, 252, 257, true, true,
        /// null, null, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen FlowAsyncWaitHideCampaignEpisodeSelection () { return this.INTERNAL_FlowCampaignEpisodeSelection(true, true, true, null, null); }
        /// <summary>
        /// Private funnel. The callbacks are always null from the wrappers, so parameter passing to
        /// the episode screen is not available through them.
        /// </summary>
        private BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen INTERNAL_FlowCampaignEpisodeSelection (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen> onInstance = null) {
        
        	
        	
            // Every flow in this class passes 252 as the first integer. The second value tells the
            // four targets apart here, so it must not be copied between flows.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection.CampaignEpisodeSelectionScreen>(this, 252, 257, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowLibrary () { return this.INTERNAL_FlowLibrary(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward the library.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowHideLibrary () { return this.INTERNAL_FlowLibrary(true, false, false, null, null); }
        /// <summary>
        /// hide and hideWait true, async false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowWaitHideLibrary () { return this.INTERNAL_FlowLibrary(true, true, false, null, null); }
        /// <summary>
        /// Async only.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowAsyncLibrary () { return this.INTERNAL_FlowLibrary(false, false, true, null, null); }
        /// <summary>
        /// Async with hide.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowAsyncHideLibrary () { return this.INTERNAL_FlowLibrary(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Common.Library.LibraryScreen FlowAsyncWaitHideLibrary () { return this.INTERNAL_FlowLibrary(true, true, true, null, null); }
        /// <summary>
        /// Same shape as the other funnels, typed to LibraryScreen.
        /// </summary>
        private BRINOLIO.UI.Switch.Common.Library.LibraryScreen INTERNAL_FlowLibrary (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Common.Library.LibraryScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Common.Library.LibraryScreen> onInstance = null) {
        
        	
        	
            // Passes 252, 261 and the flags, with async moved to the end.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Common.Library.LibraryScreen>(this, 252, 261, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowProfile () { return this.INTERNAL_FlowProfile(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward the profile screen.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowHideProfile () { return this.INTERNAL_FlowProfile(true, false, false, null, null); }
        /// <summary>
        /// Wait-hide variant toward the profile screen.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowWaitHideProfile () { return this.INTERNAL_FlowProfile(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowAsyncProfile () { return this.INTERNAL_FlowProfile(false, false, true, null, null); }
        /// <summary>
        /// Async with hide.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowAsyncHideProfile () { return this.INTERNAL_FlowProfile(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen FlowAsyncWaitHideProfile () { return this.INTERNAL_FlowProfile(true, true, true, null, null); }
        /// <summary>
        /// Funnel typed to ProfileScreen. ProfileScreenBase continues on to Leagues.
        /// </summary>
        private BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen INTERNAL_FlowProfile (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen> onInstance = null) {
        
        	
        	
            // Passes 252, 262. 262 is also the first value in ProfileScreenBase's call toward
            // Leagues.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Profile.Profile.ProfileScreen>(this, 252, 262, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward multiplayer mode selection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowHideMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(true, false, false, null, null); }
        /// <summary>
        /// Wait-hide variant.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowWaitHideMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowAsyncMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(false, false, true, null, null); }
        /// <summary>
        /// Async with hide.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowAsyncHideMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen FlowAsyncWaitHideMultiplayerModeSelection () { return this.INTERNAL_FlowMultiplayerModeSelection(true, true, true, null, null); }
        /// <summary>
        /// Funnel typed to MultiplayerModeSelectionScreen, the first step of the multiplayer chain.
        /// </summary>
        private BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen INTERNAL_FlowMultiplayerModeSelection (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen> onInstance = null) {
        
        	
        	
            // Passes 252, 264. 264 is also the first value in the mode-to-map call.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection.MultiplayerModeSelectionScreen>(this, 252, 264, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.MainSwitch {

    /// <summary>
    /// Adds button setup to the generated flows but does not override any Flow method.
    /// </summary>
    public class MainSwitchScreen : MainSwitchScreenBase {

	    #region Localization keys
	    /// <summary>
	    /// Public keys handed to SetInfo on each show. Nothing else in this class reads them.
	    /// </summary>
	    public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyCampaignButton;
	    public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyMultiplayerButton;
	    public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyLocalMultiplayerButton;
	    #endregion

        /// <summary>
        /// Found in OnInit and used in OnShowBegin, so OnInit must run first or these fields are
        /// still null.
        /// </summary>
        private MultiButtonComponent campaignButton;
        private MultiButtonComponent multiplayerButton;
        private MultiButtonComponent localMultiplayerButton;

        /// <summary>
        /// Calls base.OnInit before the lookups, following the same order UsernameScreen uses.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            // Each button uses its own tag: Tag2, Tag3 and Tag4, in that order.
            this.GetLayoutComponent(out this.campaignButton, LayoutTag.Tag2);
            this.GetLayoutComponent(out this.multiplayerButton, LayoutTag.Tag3);
            this.GetLayoutComponent(out this.localMultiplayerButton, LayoutTag.Tag4);
        }

        /// <summary>
        /// Binds the buttons on every show, not once at init, so SetInfo runs again each time the
        /// menu appears.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Setup buttons. Manual setup
            this.campaignButton.SetInfo(this.keyCampaignButton, 1, this.DoCampaignButtonClick);
            // Binds each button to a key, a literal number and a handler. The numbers 1, 2 and 4
            // are passed unchanged.
            this.multiplayerButton.SetInfo(this.keyMultiplayerButton, 2, this.DoMultiplayerButtonClick);
            // Uses the third key and handler. The handler receives the clicked button and an index
            // from MultiButtonComponent.
            this.localMultiplayerButton.SetInfo(this.keyLocalMultiplayerButton, 4, this.DoLocalMultiplayerButtonClick);
        }

        /// <summary>
        /// Receives the clicked button and an index. It does not call any Flow method.
        /// </summary>
        private void DoCampaignButtonClick(ButtonComponent button, int index) {
            // Passes button as the Debug.Log context object, so selecting the log entry in the
            // Unity console highlights that button.
            Debug.Log(button + " :: " + index, button);
        }

        /// <summary>
        /// Has the same body as the campaign handler: it logs the button and index.
        /// </summary>
        private void DoMultiplayerButtonClick(ButtonComponent button, int index) {
            Debug.Log(button + " :: " + index, button);
        }

        /// <summary>
        /// Logs the button and index and does nothing else.
        /// </summary>
        private void DoLocalMultiplayerButtonClick(ButtonComponent button, int index) {
            Debug.Log(button + " :: " + index, button);
        }

    }

}
