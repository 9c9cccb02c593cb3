/*
 * Fills a button with the star count toward the current chest of a campaign group and with that
 * chest's icon.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Campaign.Campaign.Components
{
	public class AwardsButtonComponent : ButtonComponent
	{
		public TextComponent stars;
		public ImageComponent chestIcon;

		public IconSize iconSize = IconSize.Normal;

		public void SetInfo(ILocalProfile profile, BRINOLIO.Database.CampaignMapInfo campaignMapInfo, Action onClickChests) {
			ILocalProfile me = profile;
			BinData.Campaign.Season seasonData = me.binData.campaign.GetSeason(campaignMapInfo.groupId);
			CampaignManager.SeasonData.Season season = CampaignManager.GetSeason(campaignMapInfo.groupId);
			int starsValue = me.binData.campaign.GetStarsCurrentCount(campaignMapInfo);
			bool sparkleChest = false;
			CampaignManager.SeasonData.Season.Chest chest = null;
			BinData.Campaign.Season.Chest chestMin = seasonData.GetMinChest();
			// With no entry from GetMinChest, the chest is picked by star count; otherwise that
			// chest is shown and the button sparkles.
			if (chestMin == null) {
				chest = season.GetChestByStars(starsValue);
			}
			else {
				chest = season.GetChest(chestMin.id);
				sparkleChest = true;
			}
			// A missing chest leaves the text and icon as they were.
			if (chest == null) {
				Debug.LogWarning("AwardsButtonComponent: Chest is null");
				return;
			}

			this.stars.SetText(string.Format("{0}/{1}", starsValue, chest.starsMax));
			this.chestIcon.SetImage(chest.info.GetIcon(this.iconSize));
			if (sparkleChest) {
				// Tweens tagged with this button are removed first, so a repeated SetInfo call
				// leaves one tween whose completion calls onClickChests.
				TweenerGlobal.instance.removeTweens(this);
				var tweener = TweenerGlobal.instance.addTween(this, 2f, 0f, 0f);
				tweener.tag(this);
				tweener.onComplete(onClickChests);
			}
		}
	}
}
