/*
 * Sets its text to the local profile's current and maximum stars for a campaign map, e.g. "7/30".
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Campaign.Campaign.Components
{
	public class StarsComponent: TextComponent
	{
		public void SetInfo(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
			// Both counts come from the active platform's local profile at call time.
			int cur = SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetStarsCurrentCount(campaignMapInfo);
			int max = SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetStarsMaxCount(campaignMapInfo);
			SetText(string.Format("{0}/{1}", cur, max));
		}
	}
}
