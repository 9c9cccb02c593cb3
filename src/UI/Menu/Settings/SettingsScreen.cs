/*
 * Runs a settings screen that edits a copy. On show it copies the user's saved settings, hands the
 * copy to SettingsComponent, and enables save only while the copy differs from the saved values.
 * Saving copies the values back, applies them and persists them; cancelling only hides the screen,
 * which drops the copy.
 */
namespace BRINOLIO.UI.Menu.Settings {

	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Plugins.Localization;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Modules;
	using BRINOLIO.Menu.Settings.Components;
	using BRINOLIO.Managers;

	public class SettingsScreen : SettingsScreenBase, IConsoleSelector {

		#region Styles
		#endregion

		#region Variables
		#endregion

		#region Components

		public LocalizationKey keySaveButton;
		public LocalizationKey keyCancelButton;

		private ButtonComponent saveButton;
		private ButtonComponent cancelButton;
		private SettingsComponent settings;

		#endregion

		private User.Settings tempSettings;

		public override void OnInit() {
			
			base.OnInit();

			this.GetLayoutComponent<ButtonComponent>(out this.saveButton, LayoutTag.Button_Right);
			this.GetLayoutComponent<ButtonComponent>(out this.cancelButton, LayoutTag.Button_Left);
			this.GetLayoutComponent<SettingsComponent>(out this.settings, LayoutTag.Settings);
			
			this.saveButton.SetCallback(this.OnSave);
			this.cancelButton.SetCallback(this.OnCancel);

		}

		public override void OnDeinit(System.Action callback) {
			
			base.OnDeinit(callback);

			this.settings = null;
			this.saveButton = null;
			this.cancelButton = null;
			this.tempSettings = null;

		}

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			// The copy is rebuilt on every show, so edits left behind by a cancel never carry
			// over.
			this.tempSettings = new User.Settings(UsersManager.instance.settings);
			this.settings.SetInfo(this.tempSettings, this.OnChange);

			this.saveButton.SetText(this.keySaveButton);
			this.cancelButton.SetText(this.keyCancelButton);

			var consoleKeys = this.GetModule<ConsoleKeys>();
			if (consoleKeys != null) {
				
				consoleKeys.Clear();

				consoleKeys.SetActionDefault();
				consoleKeys.AddBackButton();
				
				consoleKeys.AddStart();
				// The Start key saves, just like the save button.
				consoleKeys.SetStart((d) => this.OnSave());
				consoleKeys.SetCaption(BRINOLIO.Managers.Input.Manager.InputKey.Y, this.keySaveButton);
				consoleKeys.SetCaption(BRINOLIO.Managers.Input.Manager.InputKey.B, this.keyCancelButton);

				// When an input device is in use, the first available settings row becomes the
				// selected element.
				consoleKeys.RegisterInput(() => {

					consoleKeys.AddSelector(this.settings.GetFirst());
					this.saveButton.Show();
					this.cancelButton.Show();

				});
				
				consoleKeys.RegisterNoInput(() => {

					this.saveButton.Show();
					this.cancelButton.Show();

				});
				
				consoleKeys.ChangeInput();

			} else {

				this.saveButton.Show();
				this.cancelButton.Show();

			}

			// SetInfo already called OnChange through the selector callbacks; this call sets the
			// save state and the Y key again after the console keys above were set up.
			this.OnChange();

			
		}

		public IWindowNavigation GetNavigationDefault() {

			return this.settings.musicLink.Get<IWindowNavigation>();
			
		}
		
		public void OnChange() {
			
			// Save is offered only while the edited copy differs from the stored settings.
			var yes = this.tempSettings.IsEqualsTo(UsersManager.instance.settings) == false;
			this.saveButton.SetEnabledState(yes);

			var consoleKeys = this.GetModule<ConsoleKeys>();
			if (consoleKeys != null) {
				
				if (yes == true) consoleKeys.Show(BRINOLIO.Managers.Input.Manager.InputKey.Y);
				else consoleKeys.Hide(BRINOLIO.Managers.Input.Manager.InputKey.Y);

			}

		}

		public void OnSave() {
			
			// After the copy the two objects are equal, so the closing OnChange disables save
			// again.
			UsersManager.instance.settings.CopyFrom(this.tempSettings);
			UsersManager.instance.settings.Apply();
			
			UsersManager.instance.Save();

			this.OnChange();

		}

		public void OnCancel() {
			
			this.Hide();
			
		}

	}

}
