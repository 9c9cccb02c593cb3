/*
 * Carousel page with one button that opens the custom multiplayer popup in host mode. OnInit
 * resolves the button through its linker and attaches the handler, so the button must be linked
 * before the component initialises.
 */
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Menu;
using BRINOLIO.UI.Mobile.Multiplayer.CustomPopup;


using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpCustom
{
	public class MpCustomComponent : CarouselItemComponentBase
	{
		public LinkerComponent createCustomButtonLinker;
		
		private ButtonComponent createCustomButton;
		
		/// <summary>
		/// Selection overrides add nothing beyond the base behaviour.
		/// </summary>
		public override void OnElementSelected(int index)
		{
			base.OnElementSelected(index);
		}
		
		public override void OnElementDeselected(int index)
		{
			base.OnElementDeselected(index);
		}
		
		public override void OnInit()
		{
			base.OnInit();
			
			createCustomButtonLinker.Get(ref createCustomButton);
			createCustomButton.SetCallback(DoCreateCustom);
		}
		
		public void DoCreateCustom()
		{
			// The popup receives the Host client type inside the show callback.
			WindowSystem.Show<CustomPopupScreen>(x => {
				x.OnParametersPass(BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType.Host);
			});
		}
	}
}
