/*
 * Builds a username-entry screen for the social area and the compound input widget it uses.
 * UsernameInputComponent keeps an input field, a busy indicator and an error label in step:
 * showing the indicator disables typing, and each change the field reports hides both the
 * indicator and the error. UsernameScreen looks up that widget and its two buttons by layout tag
 * in OnInit, and fills the field from the active local profile whenever it starts showing. On save
 * it locks the form and hands the typed name to the callback from OnParametersPass, and a failure
 * comes back through ShowError, which unlocks the form.
 */
using System;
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

namespace BRINOLIO.UI.Social
{
    /// <summary>
    /// This derives from BRINOLIO.UI.Container, not SwitchContainer, so social screens sit outside the
    /// switch hierarchy.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
    public class SocialContainerBase : BRINOLIO.UI.Container
    {
    }

}
namespace BRINOLIO.UI.Social {

    /// <summary>
    /// Empty subclass of SocialContainerBase. UsernameScreenBase derives from it, so any shared
    /// social-screen behaviour added here reaches the username screen.
    /// </summary>
    public class SocialContainer : SocialContainerBase {

    }

}
namespace BRINOLIO.UI.Social.Username.Components
{

	// Custom scripts
    [ComponentName("Username Input Component")]
    [ComponentPath("Compound Components/Username Input Component")]
	public class UsernameInputComponent : UnityEngine.UI.Windows.WindowComponent
    {

        /// <summary>
        /// Text entry for the name. Its change hook is OnChangeName, and ShowIndicator and
        /// HideIndicator switch it between disabled and enabled.
        /// </summary>
        [ComponentType(typeof(UnityEngine.UI.Windows.Components.InputFieldComponent))]
        public UnityEngine.UI.Windows.Components.InputFieldComponent username;
        
        /// <summary>
        /// Busy marker. It is shown and hidden only together with disabling and enabling the field,
        /// so the two stay paired as long as only ShowIndicator and HideIndicator touch them.
        /// </summary>
        [ComponentType(typeof(UnityEngine.UI.Windows.Components.LinkerComponent))]
        public UnityEngine.UI.Windows.Components.LinkerComponent indicator;
        
        /// <summary>
        /// Label that ShowErrorText fills from a LocalizationKey. It is hidden again on the next
        /// reported change of the name.
        /// </summary>
        [ComponentType(typeof(UnityEngine.UI.Windows.Components.TextComponent))]
        public UnityEngine.UI.Windows.Components.TextComponent errorText;

        public override void OnInit()
        {
            
            base.OnInit();
            
            // Registered after base.OnInit. From then on, editing the name clears any error and
            // indicator, so an error message for one name disappears as soon as the user types.
            this.username.SetOnChangeCallback(this.OnChangeName);

        }

        public UnityEngine.UI.Windows.Components.InputFieldComponent GetInputField() {
            return this.username;
        }

        public bool HasFocus() {
            return this.username.HasFocus();
        }

        public void SetFocus() {
            this.username.SetFocus();
        }

        public void SetName(string name) {
            this.username.SetText(name);
        }

        public string GetName() {
            return this.username.GetText();
        }

        private void OnChangeName(string newName) {
            
            this.HideErrorText();
            this.HideIndicator();

        }

        /// <summary>
        /// Empties the field and unblocks it, but leaves errorText as it is. Call HideErrorText as
        /// well if the label must go too.
        /// </summary>
        public void Reset() {

            this.username.SetText(string.Empty);
            this.HideIndicator();
        }

        public void ShowErrorText(LocalizationKey keyError) {

            this.errorText.SetText(keyError);
            this.errorText.Show();

        }

        public void HideErrorText() {
            
            this.errorText.Hide();

        }

        /// <summary>
        /// Used by UsernameScreen.OnSaveClick while the save callback handles the name.
        /// HideIndicator undoes it and is reached from OnChangeName, Reset and
        /// UsernameScreen.ShowError.
        /// </summary>
        public void ShowIndicator() {

            this.username.SetDisabled();
            this.indicator.Show();

        }

        public void HideIndicator() {

            this.username.SetEnabled();
            this.indicator.Hide();

        }
    }

}
namespace BRINOLIO.UI.Social.Username
{

    [WindowPath(generateInspectorShortcut = false)]
	public class UsernameScreenBase : BRINOLIO.UI.Social.SocialContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/17/2018 1:56:38 PM
        */
        #endregion
        
        #region Localization keys
        
        #endregion
	}

}
namespace BRINOLIO.UI.Social.Username {
    
    /// <summary>
    /// The IConsoleSelector interface is served by GetNavigationDefault, which points navigation at
    /// the name field.
    /// </summary>
    public class UsernameScreen : UsernameScreenBase, IConsoleSelector {

        private Components.UsernameInputComponent usernameComponent;
        private ButtonComponent headerButton;
        private ButtonComponent saveButton;

        /// <summary>
        /// Set by OnParametersPass and cleared in OnDeinit. While it is null, pressing save only
        /// locks the form and calls nothing.
        /// </summary>
        private Action<string> onNameSave;

        public void OnParametersPass(Action<string> onNameSave) {

            this.onNameSave = onNameSave;
        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out this.headerButton, LayoutTag.Tag4);
            // The header button runs the window's back behaviour rather than a handler of its own.
            this.headerButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out this.saveButton, LayoutTag.Tag6);
            this.saveButton.SetCallback(this.OnSaveClick);

            // The username widget is found with LayoutTag.None, unlike the two buttons, which use
            // Tag4 and Tag6.
            this.GetLayoutComponent(out this.usernameComponent, LayoutTag.None);
            // Starts the widget empty and editable. OnShowBegin later overwrites the text with the
            // profile name.
            this.usernameComponent.Reset();
        }

        public override void OnDeinit(Action callback) {

            base.OnDeinit(callback);

            // Runs after base.OnDeinit and drops the caller's delegate, so a reused instance needs
            // a new OnParametersPass before save does anything.
            this.onNameSave = null;
        }

        /*
         * Window System Events
         */

        public override void OnShowBegin() {

            base.OnShowBegin();

            // Reads local profile 0 of the active social provider on every show, so an unsaved
            // edit from an earlier showing is replaced.
            this.usernameComponent.SetName(SocialUtils.GetActive().GetLocalProfile(0).userName);
            
        }

        /*
         * Navigation methods
         */

        public IWindowNavigation GetNavigationDefault() {

            // Returns the input field as the default navigation target, so console navigation
            // starts on the name box.
            return this.usernameComponent.GetInputField();
        }

        /*
         * Public methods
         */

        public void Reset() {

            this.usernameComponent.Reset();

        }

        public void ShowError(LocalizationKey keyError) {

            // Shows the error, then hides the indicator (which re-enables the field), then
            // re-enables save. This is the only method here that re-enables saveButton after
            // OnSaveClick.
            this.usernameComponent.ShowErrorText(keyError);
            this.usernameComponent.HideIndicator();
            this.saveButton.SetEnabled();

        }

        /*
         * Component events
         */

        private void OnSaveClick() {

            // The button is locked before the callback runs, so a repeat press does nothing until
            // ShowError unlocks it.
            this.saveButton.SetDisabled();
            this.usernameComponent.ShowIndicator();

            // The name is read at press time and passed as typed, so an empty string is passed on
            // unchanged.
            if (this.onNameSave != null) this.onNameSave(this.usernameComponent.GetName());

        }
        
    }

}
