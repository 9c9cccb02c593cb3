using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Other.Error {

	/// <summary>
	/// Error screen
	/// </summary>
	public class ErrorScreen : ErrorScreenBase {

        private ButtonComponent button;

		/// <summary>
		/// Constructor
		/// </summary>
		public ErrorScreen() : base() { }

		/// <summary>
		/// This method calls one time when you try to get screen from pool the first time
		/// </summary>
		public override void OnInit() {

			base.OnInit();

            // The button with tag 0 is kept in a field for the callback below.
            this.GetLayoutComponent<ButtonComponent>(out this.button, (byte)0);
            this.button.SetCallback(() => {

                // Restart: close and clean every window, and only after that show the root window
                // again.
                WindowSystem.HideAllAndClean(null, () => { WindowSystem.ShowRoot(); }, true, true);

            });

        }

	}

}
