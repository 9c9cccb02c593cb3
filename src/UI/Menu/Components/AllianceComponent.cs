/*
 * Shows the hero's title in its caption text.
 */
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
    public class AllianceComponent : WindowComponent
	{
		public TextComponent heroCaption;

		public void SetInfo(HeroInfo heroInfo)
		{
			this.heroCaption.SetText(heroInfo.title, new object[0]);
		}
	}
}
