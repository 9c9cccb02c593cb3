/*
 * Draws one chest slot in one of four states: empty, locked, opening or ready. The locked state is
 * a chest that has not been started and is not ready. The opening state has been started and is
 * not yet ready. An animation plays only while the chest is ready, applied at once if visible or
 * else on the next OnShowBegin.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.MainMenu.Components.Shop;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class SlotChestComponent : ButtonComponent
	{
		public IconSize iconSize = IconSize.Normal;
		public WindowComponent hint;
		public ImageComponent icon;
		public ImageComponent back;
		public WindowComponent emptyContainer;
		public WindowComponent lockedContainer;
		public WindowComponent openingContainer;
		public WindowComponent readyContainer;
		public WindowComponent readyContainerFront;
		public TextComponent openingTime;
		public TextComponent timeToOpen;
		public TextComponent openNowCost;
		public Animator animator;
		public string triggerName;
		public string chestTypeName;
		public int animatorChestType;

		/// <summary>
		/// -1 matches no real remaining time, so the first non-null chest always draws.
		/// </summary>
		private int prevSeconds = -1;
		private bool animationState;

		public void SetInfo(IProfileChests chests, ProfileChests.SlotChest chestItem)
		{
			if (chestItem == null)
			{
				icon.Hide();
				back.Hide();
				emptyContainer.Show();
				openingContainer.Hide();
				lockedContainer.Hide();
				readyContainer.Hide();
				readyContainerFront.Hide();
				hint.Hide();
				prevSeconds = -1;
				return;
			}
			int seconds = chestItem.GetSeconds();
			// The UI is redrawn only when the remaining seconds change. A null chest skips this
			// check and resets prevSeconds.
			if (seconds == prevSeconds)
			{
				return;
			}
			prevSeconds = seconds;
			ChestInfo info = ChestsManager.GetItem(chestItem.clientId);
			
			icon.Show();
			emptyContainer.Hide();
			// The opening and locked containers exclude each other, and both are hidden once the
			// chest is ready.
			openingContainer.ShowHide(chestItem.started == true && chestItem.ready == false);
			lockedContainer.ShowHide(chestItem.started == false && chestItem.ready == false);
			readyContainer.ShowHide(chestItem.ready == true);
			readyContainerFront.ShowHide(chestItem.ready == true);
			back.ShowHide(chestItem.started == true || chestItem.ready == true);
			openingTime.ShowHide(chestItem.started == true);
			openingTime.SetValue(seconds);
			// The start hint appears only on a locked chest and only while no other slot is
			// opening.
			hint.ShowHide(chests.IsAnySlotOpening() == false && chestItem.started == false && chestItem.ready == false);
			// timeToOpen shows the full duration, while openingTime and openNowCost follow the
			// remaining seconds.
			timeToOpen.SetValue(chestItem.secMax);
			openNowCost.SetValue(Math.SecondsToGems(seconds));
			
			Sprite spr = info.GetIcon(iconSize);
			icon.SetImage(spr);
			animationState = chestItem.ready == true;
			if (IsVisible() == true) UpdateStates();
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			UpdateStates();
		}
		
		public void UpdateStates()
		{
			if (animationState == true)
			{
				ShowAnimation();
			}
			else
			{
				HideAnimation();
			}
		}
		
		public void ShowAnimation()
		{
			animator.SetInteger(chestTypeName, animatorChestType);
			animator.SetTrigger(triggerName);
		}
		
		public void HideAnimation()
		{
			animator.StopPlayback();
		}
	}
}
