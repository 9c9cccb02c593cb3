/*
 * Fills a fixed, inspector-set list of caption and value rows from the profile's statistics; each
 * row reads the statistic at its own index and shows its localized caption.
 */
using System;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
	public class ProfileStatisticComponent : ButtonComponent
	{
		[Serializable]
		public class Item
		{
			public int index;
			public LocalizationKey key;
			public TextComponent caption;
			public TextComponent value;

			public void SetValue(ProfileStatistic stat)
			{
				this.caption.SetText(this.key, 0);
				this.value.SetValue(stat.GetItemByIndex(index));
			}
		}

		public Item[] items;

		public void SetInfo(IProfile profile)
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].SetValue(profile.stat);
			}
		}
	}
}
