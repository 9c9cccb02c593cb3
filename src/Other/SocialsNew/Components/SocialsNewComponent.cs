/*
 * Lets the player link social network accounts to local profile 0. UpdateList shows one button per
 * known network and marks the networks the profile already has. Clicking an unlinked network
 * selects it, and each edit of the input field starts a delayed check that requests that network's
 * URL for the typed id and shows progress, success or failure. The create button is enabled only
 * after a successful check; it saves the link, then either rebuilds the list or closes the window
 * once there are five links. previousButton and currentSocialInfo hold the current selection
 * between these calls.
 */
namespace BRINOLIO.Other.SocialsNew.Components {
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Plugins.Services;
	using UnityEngine.UI.Windows.Plugins.MessageBox;
	using UnityEngine.UI.Windows.Components;
	using BRINOLIO.ServerApi;
	using BRINOLIO.Managers;
	using BRINOLIO.Managers.SocialPlatforms;
	using BRINOLIO.Database;
	using BRINOLIO.UI.Menu;
	using ProfilePopup = BRINOLIO.UI.Menu.ProfilePopup;
	using System;
	using ME;

	public class SocialsNewComponent : WindowComponent {

		public ListComponent list;
		public InputFieldComponent inputField;
		public LinkerComponent createButtonLinker;
		public ButtonComponent createButton;
		public WindowComponent checkingProgress;
		public WindowComponent checkingSuccess;
		public WindowComponent checkingFailed;
		public WindowComponent accountContainer;
		public UnityEngine.UI.Text preText;

		private SocialInfo[] socialInfos;
		private ProfilePopup.SocialButtonComponent previousButton;
		private SocialInfo currentSocialInfo;

		public override void OnInit() {
			base.OnInit();

			// The create button is taken from the linker here, before OnShowBegin sets its
			// callback and state.
			this.createButtonLinker.Get<ButtonComponent>(ref this.createButton);
		}

		public override void OnShowBegin() {
			base.OnShowBegin();

			// Input and create stay disabled until a network is picked in OnSocialButtonClick.
			this.inputField.SetDisabled();
			this.createButton.SetDisabled();
			this.accountContainer.Hide();

			this.createButton.SetCallback(this.CreateNew);
			this.inputField.SetCallbacks(this.OnInputChange, this.OnInputEditEnd);

			this.UpdateList();
		}

		private void UpdateList() {
			var profile = SocialUtils.GetActive().GetLocalProfile(0);
			this.socialInfos = SocialsManager.GetItems();
			// Linked networks get no click handler, so only the remove callback acts on them; the
			// rest open the account entry for that list index.
			this.list.SetItems<ProfilePopup.SocialButtonComponent>(this.socialInfos.Length, (item, index) => {

				var socialInfo = this.socialInfos[index];
				item.SetInfo(socialInfo);
				item.SetRemoveCallback(this.RemoveItem);
				if (profile.socials.Contains(socialInfo.networkId) == true) {

					item.RemoveAllCallbacks();
					item.OnLongPress();

				} else {

					item.SetCallback(b => this.OnSocialButtonClick(b as ProfilePopup.SocialButtonComponent, index));
					item.OnLongPressCancel();

				}


			});
		}

		private void OnSocialButtonClick(ProfilePopup.SocialButtonComponent button, int index) {

			if (this.previousButton != null) {

				this.previousButton.SetEnabled();

			}

			this.accountContainer.Show();

			this.currentSocialInfo = this.socialInfos[index];

			button.SetDisabled();
			this.inputField.SetEnabled();
			// The text before the "{0}" placeholder becomes the prefix shown ahead of the input:
			// for an account URL "a/b/{0}" it is "a/b/", and with no placeholder it is the whole
			// URL.
			var parts = currentSocialInfo.accountUrl.Split(new string[] {
				"{0}"
			}, System.StringSplitOptions.None);
			this.preText.text = parts[0];

			this.previousButton = button;

			// Re-checks the current text so the status matches the newly chosen network.
			this.OnInputChange(this.inputField.GetText());

		}

		private void RemoveItem(SocialInfo info) {

			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			profile.RemoveSocial(info.networkId);

			this.UpdateList();

		}

		private void CreateNew() {

			var newId = this.inputField.GetText();
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			profile.AddSocial(this.currentSocialInfo.networkId, newId);

			this.previousButton.RemoveAllCallbacks();
			this.previousButton.OnLongPress();
			this.previousButton = null;
			this.preText.text = string.Empty;

			this.inputField.SetDisabled();
			this.createButton.SetDisabled();
			this.SetState(false, false);

			// Example: linking a fifth account makes the count 5, so the window hides instead of
			// rebuilding the list.
			if (SocialUtils.GetActive().GetLocalProfile(0).socials.Count() < 5) {

				this.UpdateList();

			} else {

				this.GetWindow().Hide();

			}

		}

		private void OnInputChange(string text) {

			// Each change restarts the check, which drops a pending one, so only text left
			// unchanged through the one-second wait below gets requested.
			Coroutines.StopAll(this);
			Coroutines.Run(this.WaitForAccountCheck(text), this);

		}

		private void OnInputEditEnd(string text) {


		}

		public IEnumerator<byte> WaitForAccountCheck(string accountId) {

			// Slashes are stripped first, and a blank id ends in the failed state with create
			// disabled, without any request.
			accountId = accountId.Replace("/", string.Empty);
			this.SetState(false, true);

			if (string.IsNullOrEmpty(accountId.Trim()) == true) {

				this.SetState(false, false);
				yield break;

			}

			var timeout = 1f;
			var timer = 0f;
			while (timer < timeout) {

				timer += Time.unscaledDeltaTime;
				yield return 0;

			}

			// Any error from the request counts as a failed check; nothing else in the response is
			// read.
			var url = this.currentSocialInfo.GetURL(accountId);
			var www = new WWW(url);
			while (www.isDone == false) {
				yield return 0;
			}

			if (string.IsNullOrEmpty(www.error) == false) {

				this.SetState(false, false);

			} else {

				this.SetState(true, false);

			}

		}

		/// <summary>
		/// When init is true, only the progress indicator shows and create is disabled. Otherwise
		/// state picks success with create enabled, or failure with create disabled. Example:
		/// SetState(true, false) shows success and enables create.
		/// </summary>
		public void SetState(bool state, bool init) {

			var matched = true;
			if (init == true) {

				this.checkingProgress.Show();
				this.checkingSuccess.Hide();
				this.checkingFailed.Hide();
				this.createButton.SetDisabled();

			} else {

				this.checkingProgress.Hide();
				this.checkingSuccess.ShowHide(state == matched);
				this.checkingFailed.ShowHide(state != matched);

				this.createButton.SetEnabledState(state);

			}

		}

	}

}
