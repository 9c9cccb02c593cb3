/*
 * Builds one CampaignChestComponent per chest of the season config, in array order.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.CampaignTab;
using BRINOLIO.UI.Other;
using BRINOLIO.UI.Other.CarouselMovies;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Campaign.Campaign.Components
{
	public class CampaignChestsComponent : ListComponent
	{
		public void SetInfo(CampaignManager.SeasonData.Season seasonData, BinData.Campaign.Season season, bool hasNewChests, Action<CampaignManager.SeasonData.Season.Chest> onClick)
		{
			this.SetItems(seasonData.chests.Length, delegate (CampaignChestComponent item, int index) {
				// index is the lambda parameter, so each item's click reports its own chest, e.g.
				// the third item passes chests[2].
				item.SetInfo(seasonData, season, seasonData.chests[index], hasNewChests, delegate () {
					onClick(seasonData.chests[index]);
				});
			});
		}
	}
}
