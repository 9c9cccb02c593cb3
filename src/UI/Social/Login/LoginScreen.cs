/*
 * Drives sign-in. When the screen finishes showing, it authenticates through the active social
 * platform; on failure it retries, falls back to guest login by device id, or reveals the email
 * and password form, depending on the platform's flags. Email/password login saves the returned
 * access id in PlayerPrefs under a device-scoped key from LocalKey, and guest login saves the id
 * it used the same way. Each success leads to OnAuthorized, which loads the profile, tries to send
 * the offline campaign cache, waits for the game start and then routes by runtime platform. The
 * loader field holds the progress window that each path opens and hides.
 */
namespace BRINOLIO.UI.Social.Login {

	using System;
	using UnityEngine;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Components;
	using UnityEngine.UI.Windows.Modules;
	using BRINOLIO.Managers;
	using BRINOLIO.ServerApi;
	using UnityEngine.UI.Windows.Transitions;
	using UnityEngine.Events;
	using ME;
	using BRINOLIO.UI.Menu.Components;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using System.Collections.Generic;
	using BRINOLIO.Gameplay;
	using System.Collections;
	using BRINOLIO.UI.Menu;
	using BRINOLIO.Database;
	using Database.Managers;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;
	using UnityEngine.UI.Windows.Plugins.Services;
	using System.Text.RegularExpressions;
	using Localization_Key = UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey;

	public class LoginScreen : LoginScreenBase {

		public Localization_Key keyQuit;
		public Localization_Key keyQuitYes;
		public Localization_Key keyQuitNo;
		
		/// <summary>
		/// Shown after a failed guest request when the error popup path is taken instead of a
		/// retry.
		/// </summary>
		WindowLayoutElement noConnectionError;
		private Components.LoginComponent loginComponent;
		private ButtonComponent exitButton;
		private WindowBase loader;

		public override void OnInit() {

			base.OnInit();

			this.noConnectionError = this.GetLayoutContainer(LayoutTag.Tag3);
			this.loginComponent = this.GetLayoutComponent<Components.LoginComponent>(LayoutTag.Tag0);
			this.exitButton = this.GetLayoutComponent<ButtonComponent>(LayoutTag.Tag0);
			this.loginComponent.SetCallbacks(this.EmailPasswordLogin, this.OnRecover, this.OnRegister);
			this.exitButton.SetCallback(this.OnExit);

		}

		/// <summary>
		/// The exit button, form and no-connection message start hidden, so nothing can be pressed
		/// before the automatic attempt in OnShowEnd decides what to show.
		/// </summary>
		public override void OnShowBegin() {

			base.OnShowBegin();
			this.exitButton.Hide();
			this.loginComponent.Hide();
			this.noConnectionError.Hide();
			this.FlowNotificationsReceiver();

		}

		public override void OnShowEnd() {

			base.OnShowEnd();
			// A false result means the platform was not ready, so the form is shown at once.
			if (this.TryToLogin() == false) {

				this.OnCancel();

			}

		}

		/// <summary>
		/// Used by LoginComponent so that a click or Enter press is ignored while another window,
		/// such as an error popup, is current.
		/// </summary>
		public bool CanLogin() {

			return WindowSystem.GetCurrentWindow() == this;

		}

		public void OnRecover() {

			Application.OpenURL("http://game.example/password_reset.html");

		}

		public void OnRegister() {

			Application.OpenURL("http://game.example/");

		}

		public void OnExit() {

			if (WindowSystem.GetCurrentWindow() != this) return;

			this.FlowFunctionAreYouSureFunction(routes => {

				Application.Quit();

			}, this.keyQuit, this.keyQuitYes, this.keyQuitNo);

		}

		/// <summary>
		/// Returns true once authentication has been started, with the outcome arriving later in
		/// the callback; it returns false only when the platform is not ready.
		/// </summary>
		public bool TryToLogin() {

			this.loader = this.FlowGuestLogin();
			this.loginComponent.Hide();

			BugReportManager.SendProgress("LoginScreen: TryToLogin");

			var platform = SocialUtils.GetActive();
			if (platform.IsReady() == true) {

				BugReportManager.SendProgress("LoginScreen: Ready");
				platform.Authenticate(platform.localUser, result => {

					BugReportManager.SendProgress(string.Format("LoginScreen: Authenticate. Result: {0}", result));

					this.loader.Hide();

					if (result == true) {
						
						this.OnAuthorized();

					} else {

						// A required platform starts a new attempt instead of giving up; otherwise
						// guestLoginOnFail chooses between guest login and the form.
						if (platform.required == true) {

							this.TryToLogin();

						} else {

							if (platform.guestLoginOnFail == true) {

								this.GuestLogin();

							} else {

								this.OnCancel();

							}

						}

					}

				});

			} else {

				BugReportManager.SendProgress("LoginScreen: Not Ready");
				Debug.LogError(string.Format("Platform `{0}` is not ready", UnityEngine.Social.Active.GetType().Name));
				return false;

			}

			return true;

		}

		public bool TryToLoginBySecureLink(Action<bool> callback) {

			callback(false);
			return false;

		}

		/// <summary>
		/// Returns true only when a stored access id exists and a request was sent. A rejected id
		/// is deleted, so later calls return false and skip the request.
		/// </summary>
		public bool TryToLoginByAccessId() {

			var accessId = PlayerPrefs.GetString(LocalKey("BRINOLIO.Auth.AccessId"), string.Empty);
			if (string.IsNullOrEmpty(accessId) == false) {

				this.loader = this.FlowGuestLogin();
				this.loginComponent.Hide();

				NetworkManager.Auth(accessId,
					response => {

						this.loader.Hide();

						if (response.WithError() == false) {

							this.OnAuthorized();

						} else {

							PlayerPrefs.DeleteKey(LocalKey("BRINOLIO.Auth.AccessId"));
							this.OnCancel();

						}

					});
				return true;

			}

			return false;

		}

		public void EmailPasswordLogin() {

			this.loader = this.FlowGuestLogin();
			this.loginComponent.Hide();

			NetworkManager.Auth(this.loginComponent.GetEmail(), this.loginComponent.GetPassword(),
				response => {

					this.loader.Hide();

					if (response.WithError() == false) {

						// Saving the access id lets TryToLoginByAccessId sign in later without the
						// password.
						PlayerPrefs.SetString(LocalKey("BRINOLIO.Auth.AccessId"), response.data.accessId);
						this.OnAuthorized();

					} else {
						
						ShowErrorByResponse(response.error);
						this.OnCancel();

					}

				});

		}

		/// <summary>
		/// Scopes a PlayerPrefs key to the device id. With a valid id, its non-alphanumeric
		/// characters are stripped and the rest is appended, so key "duid" with id "ab-12:c" gives
		/// "duid_ab12c"; otherwise the key is returned unchanged.
		/// </summary>
		public static string LocalKey(string key) {

			if (UsersManager.localProperties.IsValidDUID() == false) {

				return key;

			}
			string duid = UsersManager.GetUID();
			duid = Regex.Replace(duid, "[^a-zA-Z0-9]+", string.Empty);

			return string.Format("{0}_{1}", key, duid);

		}

		public void GuestLogin() {

			BugReportManager.SendProgress("LoginScreen: GuestLogin");

			this.loader = this.FlowGuestLogin();
			this.loginComponent.Hide();

			// An empty device id falls back to the one saved by an earlier guest login, which may
			// itself be empty.
			var duid = UsersManager.GetUID();
			if (string.IsNullOrEmpty(duid) == true) {

				duid = PlayerPrefs.GetString(LocalKey("duid"), string.Empty).Trim();

			}
			this.ValidateDUID(duid);

		}

		/// <summary>
		/// Works like ValidateDUID, but runs onSuccess after OnAuthorized and on failure always
		/// retries or shows the error, with no fallback to the form.
		/// </summary>
		private void ValidateCodeAndRun(string code, System.Action onSuccess) {

			NetworkManager.AuthGuest(code, response => {

				if (response.WithError() == false) {
					
					PlayerPrefs.SetString(LocalKey("duid"), code);
					this.OnAuthorized();
					onSuccess();
					
				} else {

					// The first callback repeats the request with the same code; the second shows
					// the error and the no-connection message.
					GameManager.ResolveTimeout(response, () => {

						this.ValidateCodeAndRun(code, onSuccess);
						
					}, () => {

						ShowErrorByResponse(response.error);
						this.noConnectionError.Show();

					});

				}

			});

		}

		private void ValidateDUID(string userId) {

			BugReportManager.SendProgress("LoginScreen: ValidateDUID");
			NetworkManager.AuthGuest(userId, response => {

				this.loader.Hide();

				BugReportManager.SendProgress(string.Format("LoginScreen: AuthGuest. Error: {0}", response.WithError()));

				// On success the id is saved under the scoped duid key, so GuestLogin can reuse it
				// when the device id is empty.
				if (response.WithError() == false) {

					PlayerPrefs.SetString(LocalKey("duid"), userId);
					this.OnAuthorized();

				} else if (SocialUtils.GetActive().fallbackToEmailPassword == true) {
					
					// With fallbackToEmailPassword set, a failed guest login shows the form
					// instead of retrying.
					this.OnCancel();

				} else {
					
					GameManager.ResolveTimeout(response, () => {

						this.ValidateDUID(userId);

					}, () => {
						
						BugReportManager.SendProgress("LoginScreen: ResolveTimeout");
						ShowErrorByResponse(response.error);
						this.noConnectionError.Show();
						
					});

				}

			});

		}

		/// <summary>
		/// Common fallback: hides the loader if one was opened, then shows the exit button and the
		/// login form.
		/// </summary>
		private void OnCancel() {

			BugReportManager.SendProgress("LoginScreen: OnCancel");

			if (this.loader != null) {

				this.loader.Hide();

			}
			this.exitButton.Show();
			this.loginComponent.Show(true);

		}

		/// <summary>
		/// Shows the loader and requests the profile. On error it either repeats this whole step or
		/// shows the error and quits when the popup closes.
		/// </summary>
		private void OnAuthorized() {

			BugReportManager.SendProgress("LoginScreen: OnAuthorized");

			this.loader.Show();
			this.loginComponent.Hide();

			NetworkManager.GetProfile(profileResponse => {

				BugReportManager.SendProgress(string.Format("LoginScreen: GetProfile. Error: {0}", profileResponse.WithError()));

				if (profileResponse.WithError() == true) {

					GameManager.ResolveTimeout(profileResponse, () => {

						this.OnAuthorized();

					}, () => {

						BugReportManager.SendProgress("LoginScreen: ResolveTimeout");
						ShowErrorByResponse(profileResponse.error, () => {

							Application.Quit();

						});
						
					});

				} else {

					var platform = SocialUtils.GetActive();
					var profile = platform.GetLocalProfileForEdit(0);
					profile.SetAuthenticated(true);

					platform.SetLocalProfile(profileResponse.data);
					// Built and invoked right away; it chains sending the offline cache, waiting
					// for the game start coroutine and the window switch.
					Action onEverythingComplete = () => {

						CampaignManager.TryToSendOfflineCache(() => {

							BugReportManager.SendProgress("LoginScreen: TryToSendOfflineCache");
							StartCoroutine(this.OnAuth_YIELD(() => {

								this.loader.Hide();

								BugReportManager.SendProgress("LoginScreen: OnAuth_YIELD");

								var fullscreenVideo = WindowSystem.FindOpened<BRINOLIO.UI.Other.FullscreenVideo.FullscreenVideoScreen>();
								var wins = new List<WindowBase>();
								wins.Add(this);
								wins.Add(fullscreenVideo);
								// This screen and the open fullscreen video screen are passed to
								// HideAllAndClean; the platform routing below runs in its
								// completion callback.
								WindowSystem.HideAllAndClean(wins, () => {
									
									BugReportManager.ResetProgress();

									if (UnityEngine.UI.Windows.WindowSystem.GetCurrentRuntimePlatform() == UnityEngine.RuntimePlatform.WebGLPlayer) {
									
										this.FlowMainSwitch();
										
									} else if (UnityEngine.UI.Windows.WindowSystem.GetCurrentRuntimePlatform() == UnityEngine.RuntimePlatform.Android) {

										this.FlowHideMain();
										
									} else {

										Action goAction = () => {

											WindowSystem.Show<UI.Mobile.MainMenu.MainMenuScreen>();
											this.Hide();

										};
										
										// On other platforms the first-start map is checked within
										// its campaign. If it is not completed, it is loaded and
										// started with Easy for both complexity arguments and the
										// first-start hero; if loading fails, the main menu opens
										// instead.
										var map = CampaignManager.GetCampaignMapInfoById(FirstStartManager.GetGroupId());
										var isMapCompleted = CampaignManager.IsCompleted(map, BaseManager<MapsManager>.instance.GetMap(FirstStartManager.GetFirstMapId()), AIComplexity.Any);
										if (isMapCompleted == false) {
									
											BaseManager<MapsManager>.instance.LoadMap(FirstStartManager.GetFirstMapId(), mapInfo => {

												CampaignManager.StartMap(map, mapInfo, AIComplexity.Easy, AIComplexity.Easy, FirstStartManager.GetHeroId(), FirstStartManager.GetHeroLevel(), null, saveMap: true);

											}, () => {

												goAction();
												
											});

										} else {
											
											goAction();
											
										}

									}

								});
								
								// Started right after HideAllAndClean is called, without waiting
								// for it to complete; the result is only logged.
								SocialUtils.GetActive().CheckSessions(result => {
									
									Debug.Log("iCloud result: " + result);
									
								});
								
							}));

						});

					};
					
					onEverythingComplete();

				}

			});

		}

		private IEnumerator OnAuth_YIELD(System.Action callback) {

			yield return this.StartCoroutine(GameManager.WaitForStartAfterAuth());

			callback();

		}

		public static void ShowErrorByResponse(Error responseError) {

			ShowErrorByResponse(responseError, null);

		}

		/// <summary>
		/// Static so that any code can report a server error through the LoginScreen window source.
		/// NEED_CLIENT_UPGRADE opens the upgrade popup, and when that popup closes with a non-null
		/// obj, opens that value as a URL and quits. Any other code shows an error info popup with
		/// the error's localization key. The callback, when given, runs when the popup finishes
		/// hiding.
		/// </summary>
		public static void ShowErrorByResponse(Error responseError, System.Action callback) {

			WindowBase window = null;
			var source = WindowSystem.GetSource<LoginScreen>();
			if (responseError.code == ErrorCode.NEED_CLIENT_UPGRADE) {

				window = source.FlowInfoPopup(DatabaseManager.GetSource<InfoPopupSourceInfo>(x => x.popupInfoUpgrade));
				window.events.onEveryInstance.Register(WindowEventType.OnHideEnd, () => {

					window.events.onEveryInstance.Unregister(WindowEventType.OnHideEnd);

					Debug.Log(responseError.obj);
					if (responseError.obj != null) {

						Application.OpenURL(responseError.obj.ToString());
						Application.Quit();

					}

				});

			} else {

				window = source.FlowFunctionInfoFunction(MessageType.Error, responseError.GetLocalizationKey());

			}

			window.events.onEveryInstance.Register(WindowEventType.OnHideEnd, () => {

				if (callback != null) callback();

			});

		}

	}

}
