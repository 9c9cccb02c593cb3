/*
 * Edits user settings through a working copy. Each time the screen opens, tempSettings is copied
 * from the manager's settings and handed to the settings component, with DoChange as its change
 * callback. DoChange compares the copy with the stored settings; when they differ, DoSave copies
 * the changes back, applies them and saves the user data. Edits are therefore stored as soon as
 * they are made, not when the screen is left. OnShowEnd sets up console-key navigation only when
 * that module is present.
 */
using BRINOLIO.Managers;
using BRINOLIO.Menu.Settings.Components;
using BRINOLIO.User;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Mobile.Common.Settings {
    public class SettingsScreen : SettingsScreenBase {
        #region components
        private ButtonComponent backButton;
        private SettingsComponent settings;
        #endregion

        #region variables
        /// <summary>
        /// A separate instance from the manager's settings, so DoChange can compare the two.
        /// </summary>
        private User.Settings tempSettings;
        #endregion

        #region base calls
        public override void OnInit() {
            base.OnInit();
            this.GetLayoutComponent(out this.backButton, LayoutTag.DEFAULT);
            this.backButton.SetCallback(events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out this.settings, LayoutTag.DEFAULT);
        }

        public override void OnShowBegin() {
            base.OnShowBegin();
            tempSettings = new User.Settings(UsersManager.instance.settings);
            this.settings.SetInfo(this.tempSettings, this.DoChange);
            // Runs once on open; a fresh copy normally equals the stored settings, so nothing is
            // saved.
            this.DoChange();
        }

        public override void OnShowEnd() {
            base.OnShowEnd();
            var consoleKeys = this.GetModule<UnityEngine.UI.Windows.Modules.ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Clear();
                consoleKeys.AddBackButton();
                consoleKeys.AddAction();
                consoleKeys.RegisterInput(() => { consoleKeys.AddSelector(this.settings.GetNavigationDefault()); });
                consoleKeys.RegisterNoInput(() => { });
                consoleKeys.ChangeInput();
            }
        }
        #endregion

        #region public methods
        public void DoChange() {
            var isChanged = !tempSettings.IsEqualsTo(UsersManager.instance.settings);
            if (isChanged) {
                DoSave();
            }
        }

        public void DoSave() {
            UsersManager.instance.settings.CopyFrom(this.tempSettings);
            UsersManager.instance.settings.Apply();
            UsersManager.instance.Save();
            Debug.Log($"DoSave: {tempSettings.IsEqualsTo(UsersManager.instance.settings)}");
        }
        #endregion
    }

    public class SettingsScreenBase : CommonContainer { }
}
