/*
 * Builds the settings panel: VariantsComponent is a left/right selector over a string list, and
 * SettingsComponent connects several of them, checkboxes and volume sliders to a User.Settings
 * object passed in through SetInfo. OnInit must run first, since it resolves the linked child
 * components and attaches the change handlers. SetInfo then loads the values, and each handler
 * writes one field back into that settings object and calls the onChange action. The nested
 * Broadcasting class drives the microphone and camera options and starts or stops streaming
 * through the active social platform. Offline mode, followed only while the panel is shown, hides
 * support contact options and locks the broadcasting controls.
 */
namespace BRINOLIO.Menu.Settings.Components {

	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Extensions;
	using UnityEngine.UI.Windows.Modules;
	using UnityEngine.UI.Windows.Plugins.Localization;
	using BRINOLIO.Managers;

	/// <summary>
	/// Steps through items with the left/right buttons or navigation keys, shows the current string
	/// and reports its index to the callback; repeatAfterBorder chooses between wrapping and
	/// clamping at either end.
	/// </summary>
	public class VariantsComponent : WindowComponentNavigation, IInteractableComponent {

		public bool repeatAfterBorder = false;
		public TextComponent text;
		public ButtonComponent left;
		public ButtonComponent right;

		private System.Action<int> callback;

		/// <summary>
		/// Stays -1 until Select or a move stores an index; MoveTo_INTERNAL writes the corrected
		/// value back here through its ref parameter.
		/// </summary>
		private int currentIndex = -1;
		private string[] items;

		[UnityEngine.SerializeField]
		private bool hoverOnAnyButtonState;
		[UnityEngine.SerializeField]
		private bool hoverCursorDefaultOnInactive;

		public override void OnInit() {
			
			base.OnInit();
			
			this.left.SetCallback(() => this.MoveLeft());
			this.right.SetCallback(() => this.MoveRight());

		}

		/// <summary>
		/// Claims only the left and right sides, which OnNavigateLeft and OnNavigateRight below
		/// turn into value steps.
		/// </summary>
		public override bool IsNavigationControlledSide(NavigationSide side) {

			if (side == NavigationSide.Left || side == NavigationSide.Right) return true;
			return false;

		}

		public override void OnNavigateLeft() {

			base.OnNavigateLeft();
			this.MoveLeft();

		}

		public override void OnNavigateRight() {

			base.OnNavigateRight();
			this.MoveRight();

		}

		public void SetCallback(System.Action<int> callback) {
			
			this.callback = callback;

		}

		/// <summary>
		/// Only stores the list and redraws nothing until the next Select or move, so callers
		/// follow it with Select, as SettingsComponent.SetInfo does.
		/// </summary>
		public void SetItems(string[] items) {

			this.items = items;

		}

		public void MoveLeft() {

			--this.currentIndex;

			this.MoveTo_INTERNAL(ref this.currentIndex);

		}

		public void MoveRight() {

			++this.currentIndex;

			this.MoveTo_INTERNAL(ref this.currentIndex);

		}

		public void Select(int index) {

			this.currentIndex = index;
			this.MoveTo_INTERNAL(ref this.currentIndex);

		}

		/// <summary>
		/// Corrects index and refreshes the view. With 3 items, -1 becomes 2 when wrapping or 0
		/// when clamping, and 3 becomes 0 or 2. With an empty list both paths end at -1, so the
		/// text is cleared, both arrows are disabled and -1 is reported. The click sound plays and
		/// the callback fires on every call, including a Select made from code.
		/// </summary>
		private void MoveTo_INTERNAL(ref int index) {

			this.sfxOnClick.Play();

			if (index < 0) {

				if (this.repeatAfterBorder == true) index = this.items.Length - 1; else index = 0;

			}

			if (index >= this.items.Length) {

				if (this.repeatAfterBorder == true) index = 0; else index = this.items.Length - 1;

			}

			if (index < 0 || index >= this.items.Length) {

				this.text.SetText(string.Empty);
				this.right.SetEnabledState(false);
				this.left.SetEnabledState(false);

			} else {

				this.text.SetText(this.items[index]);
				this.right.SetEnabledState(true);
				this.left.SetEnabledState(true);

			}

			if (this.callback != null) this.callback.Invoke(index);

		}

		/// <summary>
		/// This version supplies no Selectable, so SetEnabled and SetDisabled change nothing and
		/// IsInteractable reports false unless a derived type overrides it.
		/// </summary>
		public virtual UnityEngine.UI.Selectable GetSelectable() {

			return null;

		}

		public bool IsInteractableAndHasEvents() {

			var condition = true;
			return this.IsInteractable() == condition;

		}

		public bool IsHoverCursorDefaultOnInactive() {

			var condition = true;
			return
				this.IsInteractable() == false &&
				this.hoverCursorDefaultOnInactive == condition;

		}

		public void Select() {

			this.GetSelectable().Select();

		}

		public virtual IInteractableComponent SetEnabledState(bool state) {

			if (state == true) this.SetEnabled(); else this.SetDisabled();
			return this;

		}

		/// <summary>
		/// Flips the Selectable and raises OnInteractableChanged only when the state really
		/// changes, so repeated calls do nothing; SetEnabled below follows the same rule.
		/// </summary>
		public virtual IInteractableComponent SetDisabled() {

			var s = this.GetSelectable();
			if (s != null && s.interactable == true) {

				s.interactable = false;
				this.OnInteractableChanged();

			}

			return this;

		}

		public virtual IInteractableComponent SetEnabled() {

			var s = this.GetSelectable();
			if (s != null && s.interactable == false) {

				s.interactable = true;
				this.OnInteractableChanged();

			}

			return this;

		}

		public IInteractableComponent SetHoverOnAnyButtonState(bool state) {

			this.hoverOnAnyButtonState = state;
			return this;

		}

		/// <summary>
		/// Rejects hover on a non-interactable selector unless hoverOnAnyButtonState is set, and
		/// otherwise defers to the base check.
		/// </summary>
		protected override bool ValidateHoverPointer() {

			if (this.hoverOnAnyButtonState == false && this.IsInteractable() == false) return false;
			return base.ValidateHoverPointer();

		}

		public bool IsInteractable() {

			var s = this.GetSelectable();
			return s != null && s.IsInteractable();

		}

		public virtual void OnInteractableChanged() {}

	}

	/// <summary>
	/// Child components are resolved from links in OnInit. Fields behind null checks (quality,
	/// resolution, full screen, draw territories, tos, policy, support items) are optional, while
	/// the music, sfx, language and armyPercent links are used without checks.
	/// </summary>
	public class SettingsComponent : WindowComponentNavigation {

		#region Styles

		#endregion

		#region Components

		public LocalizationKey keyTOSLink;
		public LocalizationKey keyPolicyLink;
		public LocalizationKey keyResultFailed;
		public LocalizationKey keyResultSuccess;
		public LinkerComponent qualityLink;
		public LinkerComponent resolutionLink;
		public LinkerComponent fullScreenLink;
		public LinkerComponent musicLink;
		public LinkerComponent sfxLink;
		public LinkerComponent languageLink;
		public LinkerComponent armyPercentLink;
		public LinkerComponent drawTerritoriesLink;

		#endregion

		public TextComponent supportId;
		public TextComponent supportVersion;
		public LinkerComponentProxy supportEmail;
		public LinkerComponentProxy supportRestorePurchases;
		public LocalizationKey keySupportId;
		public LocalizationKey keySupportVersion;


		private VariantsComponent quality;
		private VariantsComponent resolution;
		private CheckboxButtonComponent fullScreen;
		private ProgressComponent music;
		private ProgressComponent sfx;
		private VariantsComponent language;
		private VariantsComponent armyPercent;
		private CheckboxButtonComponent drawTerritories;

		public LinkerComponentProxy otherIntroMovie;
		public ResourceAuto introMovie;

		public ButtonComponent tos;
		public ButtonComponent policy;

		public UnityEngine.GameObject languageContainer;
		public UnityEngine.GameObject emailContainer;

		public Broadcasting broadcasting;

		public UnityEngine.UI.Windows.Extensions.ScrollRect scrollRect;

		private User.Settings settings;
		private System.Action onChange;

		/// <summary>
		/// Groups the streaming controls but is not a component itself, so SettingsComponent
		/// decides through IsSupported whether to call its SetInfo and forward offline changes.
		/// </summary>
		[System.Serializable]
		public class Broadcasting {

			public UnityEngine.GameObject container;

			#region Components

			public LocalizationKey keyBroadcastingOn;
			public LocalizationKey keyBroadcastingOff;
			public LinkerComponent microphoneLink;
			private CheckboxButtonComponent microphone;
			public LinkerComponent cameraLink;
			private CheckboxButtonComponent camera;
			public LinkerComponentProxy turnOn;
			public LinkerComponentProxy turnOff;
			public TextComponent status;
			public WindowComponent loader;

			#endregion

			private SettingsComponent settingsComponent;
			private User.Settings.Broadcasting settings;
			private System.Action onChange;

			/// <summary>
			/// Must run before the buttons and checkboxes can work, since it resolves the
			/// checkboxes and stores the settings object they write into; UpdateStatus then
			/// attaches the checkbox handlers and draws the state.
			/// </summary>
			public void SetInfo(SettingsComponent settingsComponent, User.Settings.Broadcasting settings, System.Action onChange) {

				this.settingsComponent = settingsComponent;
				this.settings = settings;
				this.onChange = onChange;

				if (this.microphoneLink != null) this.microphoneLink.Get(out this.microphone);
				if (this.cameraLink != null) this.cameraLink.Get(out this.camera);
				if (this.turnOn != null) this.turnOn.Get<ButtonComponent>().SetCallback(this.SetBroadcastingStart);
				if (this.turnOff != null) this.turnOff.Get<ButtonComponent>().SetCallback(SetBroadcastingStop);

				this.UpdateStatus();

			}

			private void OnMicrophoneChanged(bool state) {

				this.settings.enableMicrophone = state;
				this.onChange();

			}

			private void OnCameraChanged(bool state) {

				this.settings.enableCamera = state;
				if (state == true) {

					// not allowed camera without recording of audio
					this.settings.enableMicrophone = true;
					// Redrawing shows the forced microphone value and locks that checkbox, because
					// UpdateStatus enables it only while the camera is off.
					this.UpdateStatus();

				} else {

					this.UpdateStatus();

				}

				this.onChange();

			}

			/// <summary>
			/// Does nothing until both checkboxes are resolved. Checked states come from settings.
			/// The microphone is editable only with the camera off and no stream running, the
			/// camera only with no stream running, and exactly one of turn-on and turn-off is
			/// shown.
			/// </summary>
			private void UpdateStatus() {

				var condition = true;
				if (this.microphone != null && this.camera != null) {

					var isBroadcasting = BRINOLIO.Managers.SocialUtils.GetActive().IsBroadcasting();

					this.microphone.SetCallback(this.OnMicrophoneChanged);
					this.microphone.SetCheckedState(this.settings.enableMicrophone);
					this.microphone.SetEnabledState(this.settings.enableCamera == false && isBroadcasting == false);

					this.camera.SetCallback(this.OnCameraChanged);
					this.camera.SetCheckedState(this.settings.enableCamera);
					this.camera.SetEnabledState(isBroadcasting == false);

					this.status.SetText(isBroadcasting == false ? this.keyBroadcastingOff : this.keyBroadcastingOn);

					this.turnOn.component.ShowHide(isBroadcasting == false);
					this.turnOff.component.ShowHide(isBroadcasting == condition);

					this.turnOn.Get<ButtonComponent>().SetEnabled();
					this.turnOff.Get<ButtonComponent>().SetEnabled();

				}

			}

			/// <summary>
			/// Locks every control and shows the loader until the platform reports the start result
			/// through onStart.
			/// </summary>
			private void SetBroadcastingStart() {

				this.loader.Show();
				this.DisableAll();

				var network = SocialUtils.GetActive();
				var p = new BRINOLIO.Managers.SocialPlatforms.BroadcastingParameters();
				p.enableCamera = this.settings.enableCamera;
				p.enableMicrophone = this.settings.enableMicrophone;
				// The camera rectangle is fixed; only the two enable flags come from settings.
				p.cameraRect = new UnityEngine.Rect(100, 100, 200, 200);
				p.onStart = (result, err) => {

					// Skips all UI work if SetInfo never stored the owning component.
					if (this.settingsComponent == null) return;

					this.loader.Hide();
					this.EnableAll();
					this.UpdateStatus();

					// A failed start is followed by a stop, which locks the controls again and
					// waits for the platform to leave broadcasting before unlocking them.
					if (result == false) {

						this.SetBroadcastingStop();

						UnityEngine.Debug.LogError(err);

					}

				};

				network.StartBroadcasting(p);

			}

			/// <summary>
			/// Stopping may not take effect at once, so the controls stay locked while
			/// WaitForBroadcastingStopped polls.
			/// </summary>
			private void SetBroadcastingStop() {

				this.DisableAll();
				SocialUtils.GetActive().StopBroadcasting();

				ME.Coroutines.Run(this.WaitForBroadcastingStopped());

			}

			/// <summary>
			/// Checks once per frame until IsBroadcasting turns false, then unlocks and redraws; it
			/// ends early without touching the UI when no owning component was stored.
			/// </summary>
			private IEnumerator<byte> WaitForBroadcastingStopped() {

				while (SocialUtils.GetActive().IsBroadcasting() == true) {

					if (this.settingsComponent == null) yield break;
					yield return 0;

				}

				this.EnableAll();
				this.UpdateStatus();

			}

			private void DisableAll() {
				
				this.microphone.SetDisabled();
				this.camera.SetDisabled();
				this.turnOn.Get<ButtonComponent>().SetDisabled();
				this.turnOff.Get<ButtonComponent>().SetDisabled();

			}

			private void EnableAll() {
			
				this.microphone.SetEnabled();
				this.camera.SetEnabled();
				this.turnOn.Get<ButtonComponent>().SetEnabled();
				this.turnOff.Get<ButtonComponent>().SetEnabled();
				
			}

			/// <summary>
			/// Going online first enables everything, then lets UpdateStatus lock again what the
			/// current state forbids, such as the microphone while the camera is on.
			/// </summary>
			public void OnOfflineModeChanged(bool offlineMode) {

				if (offlineMode == true) {

					this.DisableAll();

				} else {

					this.EnableAll();
					this.UpdateStatus();

				}

			}

			/// <summary>
			/// True only when both checkbox links are assigned and the active platform is ready for
			/// recording.
			/// </summary>
			public bool IsSupported() {

				var condition = true;

				return
					this.microphoneLink != null &&
					this.cameraLink != null &&
					SocialUtils.GetActive().IsReadyForRecording() == condition;

			}

		}

		/// <summary>
		/// onChange and settings are stored before any Select call, because each Select fires the
		/// selector callback, which writes the corrected index into settings and calls onChange. An
		/// out-of-range stored index is therefore replaced in the settings object passed in.
		/// </summary>
		public void SetInfo(User.Settings settings, System.Action onChange) {

			this.onChange = onChange;
			this.settings = settings;

			if (this.quality != null) {
				
				this.quality.SetItems(User.Settings.GetQualityList());
				this.quality.Select(this.settings.qualityIndex);

			}
			
			if (this.resolution != null) {
				
				this.resolution.SetItems(User.Settings.GetResolutionList());
				this.resolution.Select(this.settings.resolutionIndex);

			}

			if (this.fullScreen != null) {

				this.fullScreen.SetCheckedState(this.settings.fullscreen);

			}

			if (this.broadcasting.IsSupported() == true) this.broadcasting.SetInfo(this, this.settings.broadcasting, this.onChange);

			if (this.otherIntroMovie != null) {

				if (this.otherIntroMovie.component != null) {
					
					this.otherIntroMovie.component.Show();

				}

			}

			// Music, sfx, language and army percent are set without null checks, unlike the
			// optional rows above.
			this.music.SetValue(this.settings.musicVolume);
			this.sfx.SetValue(this.settings.sfxVolume);

			this.language.SetItems(LocalizationSystem.GetLanguagesListString());
			this.language.Select(this.settings.languageIndex);

			this.armyPercent.SetItems(User.Settings.GetArmyPercentList());
			this.armyPercent.Select(this.settings.armyPercentIndex);

			// Visibility of the language row comes from the active platform's config.
			this.languageContainer.SetActive(SocialUtils.GetActive().config.settingsShowLanguage);

			if (this.drawTerritories != null) {

				this.drawTerritories.SetCheckedState(this.settings.drawTerritories);

			}

		}

		public void OnChangeDrawTerritories(bool state) {

			this.settings.drawTerritories = state;
			this.onChange();

		}

		public void OnChangeArmyPercent(int index) {

			this.settings.armyPercentIndex = index;
			this.onChange();

		}

		public void OnChangeLanguage(int index) {

			this.settings.languageIndex = index;
			this.onChange();

		}

		public void OnChangeQuality(int index) {

			this.settings.qualityIndex = index;
			this.onChange();

		}

		public void OnChangeResolution(int index) {

			this.settings.resolutionIndex = index;
			this.onChange();

		}

		public void OnChangeFullScreen(bool state) {

			this.settings.fullscreen = state;
			this.onChange();

		}

		/// <summary>
		/// Stores the slider's normalized value instead of the raw value argument; the sfx handler
		/// below does the same.
		/// </summary>
		public void OnChangeMusicVolume(UnityEngine.UI.Windows.Components.ProgressComponent progress, float value) {

			this.settings.musicVolume = progress.GetValueNormalized();
			this.onChange();

		}

		public void OnChangeSFXVolume(UnityEngine.UI.Windows.Components.ProgressComponent progress, float value) {

			this.settings.sfxVolume = progress.GetValueNormalized();
			this.onChange();

		}
		
		/// <summary>
		/// The URL is read through a localization key, so each language can point to its own page.
		/// </summary>
		private void OpenTOS() {

			UnityEngine.Application.OpenURL(LocalizationSystem.Get(this.keyTOSLink));

		}

		private void OpenPolicy() {
			
			UnityEngine.Application.OpenURL(LocalizationSystem.Get(this.keyPolicyLink));
			
		}
		
		/// <summary>
		/// Does nothing unless the intro movie resource is valid; the video screen is told that a
		/// press may skip it.
		/// </summary>
		private void PlayIntroMovie() {
			
			if (this.introMovie.IsValid() == true) {
				UnityEngine.UI.Windows.WindowSystem.Show<UI.Other.FullscreenVideo.FullscreenVideoScreen>(w => {
					
					w.OnParametersPass(new UI.Other.FullscreenVideo.Parameters() {
						skipOnPress = true,
						resource = this.introMovie
					}, null);
					
				});
			}
			
		}
		
		public IWindowNavigation GetNavigationDefault() {

			return this.music;

		}

		/// <summary>
		/// After the base handles the move, scrolls the list so that the element the console keys
		/// module now has selected comes into view.
		/// </summary>
		public override void OnNavigate(NavigationSide side) {
			
			base.OnNavigate(side);

			var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
			if (consoleKeys != null && consoleKeys.navigationSelected != null) {

				this.scrollRect.ScrollReposition(consoleKeys.navigationSelected.GetRectTransform());
				
			}
			
		}

		/// <summary>
		/// Resolves the linked components before attaching handlers; those handlers only work once
		/// SetInfo provides a settings object and onChange.
		/// </summary>
		public override void OnInit() {
			
			base.OnInit();

			if (this.tos != null) this.tos.SetCallback(this.OpenTOS);
			if (this.policy != null) this.policy.SetCallback(this.OpenPolicy);
			
			if (this.qualityLink != null) this.qualityLink.Get(out this.quality);
			if (this.resolutionLink != null) this.resolutionLink.Get(out this.resolution);
			if (this.fullScreenLink != null) this.fullScreenLink.Get(out this.fullScreen);
			this.musicLink.Get(out this.music);
			this.sfxLink.Get(out this.sfx);
			this.languageLink.Get(out this.language);
			this.armyPercentLink.Get(out this.armyPercent);
			if (this.drawTerritoriesLink != null) this.drawTerritoriesLink.Get(out this.drawTerritories);

			if (this.quality != null) this.quality.SetCallback(this.OnChangeQuality);
			if (this.resolution != null) this.resolution.SetCallback(this.OnChangeResolution);
			if (this.fullScreen != null) this.fullScreen.SetCallback(this.OnChangeFullScreen);
			this.music.SetStep(0f, 10f);
			this.music.SetCallback(this.OnChangeMusicVolume);
			this.sfx.SetStep(0f, 10f);
			this.sfx.SetCallback(this.OnChangeSFXVolume);
			this.language.SetCallback(this.OnChangeLanguage);
			this.armyPercent.SetCallback(this.OnChangeArmyPercent);
			
			if (this.otherIntroMovie != null) {
				this.otherIntroMovie.Get<ButtonComponent>().SetCallback(PlayIntroMovie);
			}

			if (this.drawTerritories != null) this.drawTerritories.SetCallback(this.OnChangeDrawTerritories);

			if (this.supportId != null) this.supportId.SetText(this.keySupportId,  SocialUtils.GetActive().GetLocalProfile(0).serverUserId);
			if (this.supportVersion != null) this.supportVersion.SetText(this.keySupportVersion,  ProductInfo.VERSION.ToString());
			if (this.supportEmail != null) {

				// Builds a mail link from the configured format: the address, a URI-escaped
				// subject and a URI-escaped localized body filled with the server user id, version
				// and device model, so spaces and reserved characters survive inside the link.
				this.supportEmail.Get<ButtonComponent>().SetCallback(() => {
					
					UnityEngine.Application.OpenURL(string.Format(Config.Support.EMAIL_STRING,
					                                             LocalizationSystem.Get("Mail.support.mail"),
					                                             System.Uri.EscapeDataString(LocalizationSystem.Get("Mail.support.subject")),
					                                             System.Uri.EscapeDataString(LocalizationSystem.Get(Config.Support.EMAIL_BODY, SocialUtils.GetActive().GetLocalProfile(0).serverUserId, ProductInfo.VERSION.ToString(), UnityEngine.SystemInfo.deviceModel))
					));

				});

			}
			
			if (this.supportRestorePurchases != null) {
				
				supportRestorePurchases.Get<ButtonComponent>().SetCallback(() => {
					
					// The loader stays up until Restore reports, then an error or success info
					// screen shows the localized result.
					WindowSystem.ShowAsyncLoader(() => {
						
						BRINOLIO.Managers.PurchasesManager.Restore(result => {
							
							WindowSystem.HideAsyncLoader();

							if (result == false) {
								WindowSystem.Show<UI.Functions.InfoFunction.Info.InfoScreen>(x => x.OnParametersPass(MessageType.Error, this.keyResultFailed));
							} else {

								WindowSystem.Show<UI.Functions.InfoFunction.Info.InfoScreen>(x => x.OnParametersPass(MessageType.Info, this.keyResultSuccess));

							}
							
						});

					});

				});
				
			}

			// Hides the broadcasting section when IsSupported fails; in that case
			// Broadcasting.SetInfo is also skipped.
			if (this.broadcasting.IsSupported() == false) {
				
				this.broadcasting.container.SetActive(false);

			} else {
				
				this.broadcasting.container.SetActive(true);

			}

		}

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			// Paired with the removal in OnHideEnd, so the event on OfflineManager stops calling
			// this panel once it is hidden.
			BRINOLIO.Managers.OfflineManager.onModeChanged += this.OnOfflineModeChanged;
			
		}

		public override void OnHideEnd() {
			
			base.OnHideEnd();
			
			BRINOLIO.Managers.OfflineManager.onModeChanged -= this.OnOfflineModeChanged;
			
		}

		public override void OnShowEnd() {
			
			base.OnShowEnd();
			
			// The event only reports later changes, so the current offline state is applied once
			// the show completes.
			this.OnOfflineModeChanged(BRINOLIO.Managers.SocialUtils.IsOfflineMode());

		}

		/// <summary>
		/// Returns the first assigned link in the order quality, resolution, full screen, music;
		/// music is the fallback because its link is always used.
		/// </summary>
		public LinkerComponent GetFirst() {

			if (this.qualityLink != null) return this.qualityLink;
			if (this.resolutionLink != null) return this.resolutionLink;
			if (this.fullScreenLink != null) return this.fullScreenLink;
			return this.musicLink;
			
		}

		/// <summary>
		/// Support email and restore purchases are hidden while offline and shown again online;
		/// broadcasting gets the change only when it is supported.
		/// </summary>
		private void OnOfflineModeChanged(bool offlineMode) {

			if (this.broadcasting.IsSupported() == true) {
				
				this.broadcasting.OnOfflineModeChanged(offlineMode);

			}

			if (offlineMode == true) {

				this.emailContainer.SetActive(false);
				if (this.supportRestorePurchases != null) this.supportRestorePurchases.component.Hide();
				
			} else {
				
				this.emailContainer.SetActive(true);
				if (this.supportRestorePurchases != null) this.supportRestorePurchases.component.Show();
				
			}
			
		}

	}

}
