/*
 * Popup window that hosts the custom-room component. The client type must arrive through
 * OnParametersPass before the window shows, because OnShowBegin calls UpdateAll, which hands it to
 * CustomRoomComponent.SetInfo. SetInfo also receives two callbacks. The first hides the close
 * button and turns off the back action; the second restores both. Closing disconnects from the
 * room before running the back behaviour.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Events;
using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components;
using BRINOLIO.UI.Menu.MultiplayerCustomTab;

namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup
{
	public class CustomPopupScreen : CustomPopupScreenBase
	{
		private ButtonComponent backButton;
		private CustomRoomComponent customRoomComponent;
		
		private ClientType clientType;
		
		public void OnParametersPass(ClientType clientType)
		{
			this.clientType = clientType;
		}
		
		public override void OnInit()
		{
			base.OnInit();
			this.GetLayoutComponent(out this.backButton, LayoutTag.BtnClose);
			this.backButton.SetCallback(new Action(this.DoClose));
			// The close button is not shown automatically with the window, so its visibility is
			// left to the callbacks in UpdateAll.
			this.backButton.showOnStart = false;
			
			this.GetLayoutComponent(out this.customRoomComponent, LayoutTag.Home);
		}
		
		public override void OnShowBegin()
		{
			base.OnShowBegin();
			
			this.UpdateAll();
		}
		
		public void UpdateAll()
		{
			this.customRoomComponent.SetInfo(this.clientType, delegate()
			                                 {
				this.events.backButtonBehaviour.backAction = BackButtonBehaviour.BackAction.None;
				this.backButton.Hide();
			}, delegate()
			                                 {
				this.events.backButtonBehaviour.backAction = BackButtonBehaviour.BackAction.HideCurrentWindow;
				this.backButton.Show();
			});
		}
		
		public void DoClose()
		{
			// Disconnect runs before the back behaviour, which can hide this window.
			this.customRoomComponent.Disconnect();
			this.events.backButtonBehaviour.Call();
		}
	}
}
