/*
 * Shows a hero's picture and level pips together. The picture and level sub-components are
 * resolved through linkers on every SetInfo call, and a null hero leaves the component untouched.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class HeroInfoComponent : ButtonComponent
	{
		public LinkerComponent heroViewLinker;
		private HeroViewComponent heroView;
		public LinkerComponent heroLevelLinker;
		private HeroLevelComponent heroLevel;
		
		public void SetInfo(ProfileHero heroItem, bool upgradeAvailable)
		{
			SetInfo(heroItem.info, heroItem.level, upgradeAvailable);
		}

		public void SetInfo(HeroInfo heroInfo, int heroLevel, bool upgradeAvailable)
		{
			if (heroInfo == null)
			{
				return;
			}

			// Resolving here rather than at init means the linked components are fetched each time
			// data arrives.
			heroLevelLinker.Get<HeroLevelComponent>(ref this.heroLevel);
			heroViewLinker.Get<HeroViewComponent>(ref heroView);

			heroLevelLinker.Show();

			// The load callback passed is empty, so nothing waits for the image.
			heroView.SetInfo(heroInfo, () => {

			});
			this.heroLevel.SetInfo(heroInfo, heroLevel, upgradeAvailable);
		}
	}
}
