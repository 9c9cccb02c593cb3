/*
 * Login form with email and password fields and login, recover and register buttons. SetCallbacks
 * stores the three actions and wires the buttons. The login button and the Return or keypad Enter
 * keys, polled every frame in LateUpdate, both go through OnLoginClick. That method calls the
 * login action only while the owning LoginScreen is the current window.
 */
namespace BRINOLIO.UI.Social.Login.Components {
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
	using BRINOLIO.Gameplay;
	using BRINOLIO.UI.Menu;
	using BRINOLIO.Database;
	using Localization = UnityEngine.UI.Windows.Plugins.Localization.LocalizationUtilities;

	public class LoginComponent : WindowComponent {

		public InputFieldComponent email;
		public InputFieldComponent password;
		public ButtonComponent loginButton;
		public ButtonComponent recoverButton;
		public ButtonComponent registerButton;

		private Action onLogin;
		private Action onRecover;
		private Action onRegister;

		/// <summary>
		/// Must run before any button or Enter press, because until then the stored actions are
		/// null.
		/// </summary>
		public void SetCallbacks(Action onLogin, Action onRecover, Action onRegister) {

			this.onLogin = onLogin;
			this.onRecover = onRecover;
			this.onRegister = onRegister;

			this.loginButton.SetCallback(() => {
				this.OnLoginClick();
			});

			this.recoverButton.SetCallback(() => {
				this.onRecover();
			});

			this.registerButton.SetCallback(() => {
				this.onRegister();
			});

		}

		public string GetEmail() {

			// The email is trimmed but the password is passed through untouched, so spaces in it
			// count.
			return this.email.GetText().Trim();

		}

		public string GetPassword() {

			return this.password.GetText();

		}

		public void Reset() {

			this.email.SetText(string.Empty);
			this.password.SetText(string.Empty);

		}

		public void LateUpdate() {

			if (UnityEngine.Input.GetKeyDown(KeyCode.Return) == true ||
				UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter) == true) {

				this.OnLoginClick();

			}

		}

		public void OnLoginClick() {

			if (this.GetWindow<LoginScreen>().CanLogin() == true) {

				this.onLogin();

			}

		}

	}

}
