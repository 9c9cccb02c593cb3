/*
 * Edits a working copy of the user settings and saves changes immediately. On show, the copy is
 * built from UsersManager's settings and bound to the settings component. OnChange copies it back,
 * applies and saves whenever it differs.
 */
namespace BRINOLIO.UI.Menu.SettingsTab {

	using Managers;
	using BRINOLIO.Menu.Settings.Components;
	using UnityEngine.UI.Windows;
	using User;

	public class SettingsTabScreen : SettingsTabScreenBase {

		private SettingsComponent settings;
		private Settings tempSettings;

		public override void OnInit() {

			base.OnInit();

			this.GetLayoutComponent(out this.settings, LayoutTag.None);

		}

		public override void OnShowBegin() {
			
			base.OnShowBegin();

			this.tempSettings = new Settings(BaseManager<UsersManager>.instance.settings);
			this.settings.SetInfo(this.tempSettings, this.OnChange);

			this.OnChange();

		}

		public void OnChange() {

			var hasChanges = !this.tempSettings.IsEqualsTo(BaseManager<UsersManager>.instance.settings);
			if (hasChanges == true) {

				this.OnSave();

			}

		}

		public void OnSave() {

			BaseManager<UsersManager>.instance.settings.CopyFrom(this.tempSettings);
			BaseManager<UsersManager>.instance.settings.Apply();
			BaseManager<UsersManager>.instance.Save();

			// Compares again after saving and saves again only if the copy still differs.
			this.OnChange();

		}

	}
	
}
