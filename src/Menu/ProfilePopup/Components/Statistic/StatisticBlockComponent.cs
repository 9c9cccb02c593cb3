/*
 * Displays profile statistics as a grid of caption and value cells. StatisticBlockComponent picks
 * the header, which is the all-heroes key or a hero title, and passes the statistic to
 * GridComponent. GridComponent builds one ItemComponent per statistic entry, reading the caption
 * key and text format from parallel arrays at the same index. A zero value is shown as a hyphen
 * instead of a number.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.ProfilePopup.Components.Statistic
{
	public class GridComponent : ListComponent
	{
		public GridLayoutGroup grid;
		
		public LocalizationKey[] keys;

		public FullTextFormat[] textFormats;

		/// <summary>
		/// A positive maxCount fixes the cell count; zero or a negative value uses
		/// statistic.Count(). keys and textFormats need at least as many entries as cells built,
		/// because OnItem indexes both by cell index.
		/// </summary>
		public int maxCount = -1;
		
		private ProfileStatistic statistic;

		public void SetInfo(ProfileStatistic statistic)
		{
			this.statistic = statistic;
			
			this.SetItems<ItemComponent>(this.maxCount > 0 ? this.maxCount : this.statistic.Count(), this.OnItem);

			// Disabling and re-enabling the layout group makes it lay out the newly built cells
			// again.
			this.grid.enabled = false;
			this.grid.enabled = true;
		}

		private void OnItem(ItemComponent item, int index)
		{
			item.SetParent(this, resetTransform: true, trackActivity: true);
			item.SetValue(this.statistic.GetItemByIndex(index), this.keys[index], this.textFormats[index]);
			item.SetResetState();
		}
	}

	public class ItemComponent : WindowComponent
	{
		public TextComponent caption;
		public TextComponent value;

		public void SetValue(int value, LocalizationKey key, FullTextFormat textFormat)
		{
			// A value of 0 clears the format and shows a hyphen, while 12 is printed through
			// textFormat. The caption is always built from the key and the raw value, zero
			// included.
			if (value == 0)
			{
				this.value.SetFullTextFormat(FullTextFormat.None);
				this.value.SetHyphenSymbol();
			}
			else
			{
				this.value.SetFullTextFormat(textFormat);
				this.value.SetValue(value);
			}
			
			this.caption.SetText(key, value);
		}
		
		/// <summary>
		/// This overload follows the same zero rule but leaves the caption untouched.
		/// </summary>
		public void SetValue(int value, FullTextFormat textFormat)
		{
			if (value == 0)
			{
				this.value.SetFullTextFormat(FullTextFormat.None);
				this.value.SetHyphenSymbol();
			}
			else
			{
				this.value.SetFullTextFormat(textFormat);
				this.value.SetValue(value);
			}
		}
	}
	
	public class StatisticBlockComponent : BlockComponentBase
	{
		public TextComponent header;
		public GridComponent grid;

		public LocalizationKey keyAllHeader;

		public override void SetInfo(IProfile profile)
		{
			base.SetInfo(profile);

			this.SetInfo(profile.stat);
		}

		public void SetInfo(ProfileStatistic statistic)
		{
			this.SetInfo(null, statistic);
		}

		public void SetInfo(HeroInfo heroInfo, ProfileStatistic statistic)
		{
			// The header is optional. A null heroInfo shows keyAllHeader, and any other value
			// shows that hero's title.
			if (this.header != null)
			{
				if (heroInfo == null)
				{
					this.header.SetText(this.keyAllHeader);
				}
				else
				{
					this.header.SetText(heroInfo.title);
				}
			}
			this.grid.SetInfo(statistic);
		}
	}
}
