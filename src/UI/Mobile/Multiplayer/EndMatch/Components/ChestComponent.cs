/*
 * Fills an end-of-match chest panel. One of two placeholder views is shown, depending on isFull.
 * The caption comes from the ChestInfo title, and the icon is fetched at the configured iconSize.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components
{
	public class ChestComponent : WindowComponent
	{
		public WindowComponent placeIsFull;
		public WindowComponent placeNotFull;
		public TextComponent caption;
		public ImageComponent icon;
		
		/// <summary>
		/// Size passed to ChestInfo.GetIcon; it defaults to Normal.
		/// </summary>
		public IconSize iconSize = IconSize.Normal;
		
		public void SetInfo(ChestInfo chestInfo, bool isFull)
		{
			this.placeIsFull.ShowHide(isFull == true);
			this.placeNotFull.ShowHide(isFull == false);
			
			this.caption.SetText(chestInfo.title);
			this.icon.SetImage(chestInfo.GetIcon(this.iconSize));
		}
	}
}
