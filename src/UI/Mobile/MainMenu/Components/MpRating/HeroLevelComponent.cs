/*
 * Renders a hero's title and a row of level pips. Each Item stands for one level. An optional
 * marker on the next pip shows that an upgrade is available.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class HeroLevelComponent : WindowComponent
	{
		[System.Serializable]
		public class Item
		{
			public ImageComponent fill;
			public ImageComponent upgradeAvailable;

			public void ShowHide(bool state)
			{
				// Resetting the colour and hiding the marker clears whatever an earlier call left
				// on this pip.
				fill.SetColor(Color.white);
				fill.ShowHide(state);
				upgradeAvailable.Hide();
			}

			public void ShowUpgradeAvailable()
			{
				fill.Hide();
				upgradeAvailable.Show();
			}
		}

		public Item[] items;
		public TextComponent caption;

		public void SetInfo(ProfileHero heroItem, bool upgradeAvailable)
		{
			SetInfo(heroItem.info, heroItem.level, upgradeAvailable);
		}

		public void SetInfo(HeroInfo heroInfo, int heroLevel, bool upgradeAvailable)
		{
			caption.SetText(heroInfo.title);
			for (int i = 0; i < items.Length; i++)
			{
				// Pip i stands for level i + 1. With heroLevel 2 and five pips, pips 0 and 1 are
				// filled. If an upgrade is available, pip 2, the next level, switches to the
				// upgrade marker. At the top level no pip matches, so no marker appears.
				int index = i + 1;
				bool state = heroLevel >= index;
				items[i].ShowHide(state);
				if (upgradeAvailable == true && heroLevel == index - 1)
				{
					items[i].ShowUpgradeAvailable();
				}
			}
		}
	}
}
