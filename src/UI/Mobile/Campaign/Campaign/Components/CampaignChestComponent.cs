/*
 * Draws one campaign chest slot: the star threshold, progress from starsMin to starsMax, and an
 * icon. The icon's image and material depend on whether the threshold is reached and whether the
 * season still has the chest. The animator trigger plays only for a reached chest the season still
 * holds; clicking stops it and forwards the click.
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
	public class CampaignChestComponent : ButtonComponent
	{
		public ImageComponent icon;
		public TextComponent stars;
		public ProgressComponent progress;
		public ImageComponent usedContainer;
		public ImageComponent newContainer;

		public Animator animator;
		public string triggerName;
		public string chestTypeName;
		public int chestType;

		public Material disabledMaterial;

		public IconSize iconSize = IconSize.Normal;

		private Action callback;

		private bool isTaken;

		private bool animationState;

		public void SetInfo(CampaignManager.SeasonData.Season seasonData, BinData.Campaign.Season season, CampaignManager.SeasonData.Season.Chest chestItem, bool hasNewChests, Action onClick)
		{
			var starsValue = season.stars;
			var startMin = chestItem.starsMin;
			var startMax = chestItem.starsMax;
			stars.SetValue(chestItem.starsMax);
			// True when the season no longer lists this chest id.
			isTaken = !season.HasChest(chestItem.id);
			stars.Show();
			// Fraction of the chest's star span reached, e.g. 15 stars with min 10 and max 20
			// gives 0.5.
			progress.SetValue((float)(starsValue - startMin) / (startMax - startMin), true);
			icon.SetImage(starsValue >= startMax && isTaken ? chestItem.info.GetIconOpened(iconSize) : chestItem.info.GetIcon(iconSize));

			animationState = false;

			usedContainer.Hide();
			newContainer.Hide();

			if (starsValue >= startMax) {
				stars.Hide();
				newContainer.Show();

				if (isTaken) {
					icon.SetMaterial(disabledMaterial);
				}
				else {
					animationState = true;
					icon.SetMaterial(null);
				}
			}
			else {
				usedContainer.Show();
				icon.SetMaterial(disabledMaterial);
			}

			// A hidden slot gets its animator state later, from OnShowEnd.
			if (IsVisible()) {
				UpdateState();
			}

			SetCallback(delegate() {
				animationState = false;
				UpdateState();

				if (onClick != null) {
					onClick();
				}
			});
		}
		
		public override void OnShowEnd() {
			base.OnShowEnd();

			this.UpdateState();
		}

		/// <summary>
		/// Sets the integer parameter named chestTypeName to chestType before firing triggerName.
		/// </summary>
		public void UpdateState() {
			if (animationState) {
				this.animator.SetInteger(this.chestTypeName, this.chestType);
				this.animator.SetTrigger(this.triggerName);
			}
			else {
				this.animator.StopPlayback();
			}
		}
	}
}
