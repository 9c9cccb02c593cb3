/*
 * Draws the free chest stack, which shows up to two chest images, a ready marker and a countdown.
 * SetInfo always updates the countdown text. It redraws the images and animation flags only when
 * the chest count differs from the last drawn count. The flags are applied straight away if the
 * component is visible, and otherwise when OnShowBegin next runs. ShowTimeHint briefly shows a
 * timer hint.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class FreeChestComponent : ButtonComponent
	{
		public IconSize iconSize = IconSize.Normal;
		public WindowComponent hintTime;
		public WindowComponent readyContainer;
		public ImageComponent chest1;
		public ImageComponent chest2;
		public ImageComponent chest1Back;
		public ImageComponent chest2Back;
		public TextComponent time;
		public Animator animatorIcon1;
		public Animator animatorIcon2;
		public string triggerName;
		public string chestTypeName;
		public int animatorChest1Type;
		public int animatorChest2Type;

		/// <summary>
		/// Starts at -1 so the first SetInfo always draws, since a real count is never negative.
		/// </summary>
		private int prevCount = -1;
		private bool animation1State;
		private bool animation2State;

		public void SetInfo(IProfileChests chests, ProfileChests.FreeChest chestItem)
		{
			// Once the stack is full, for example count 2 with countMax 2, no timer is running and
			// a hyphen replaces the time.
			if (chestItem.count >= chestItem.countMax)
			{
				time.SetHyphenSymbol();
			}
			else
			{
				time.SetValue((int)chestItem.sec);
			}

			if (chestItem.count == prevCount)
			{
				return;
			}
			prevCount = chestItem.count;

			readyContainer.ShowHide(chestItem.ready);
			// With count 1, only chest1 is visible and animated; with count 2, both are.
			chest1.ShowHide(chestItem.count >= 1);
			chest2.ShowHide(chestItem.count >= 2);
			ChestInfo info = ChestsManager.GetItem(chestItem.id);
			Sprite icon = info.GetIcon(iconSize);
			chest1.SetImage(icon);
			chest2.SetImage(icon);
			
			chest1Back.SetImage(icon);
			chest2Back.SetImage(icon);
			// The back images are managed by the animation methods, which hide them while
			// animating and show them otherwise, so they must not appear on their own at start.
			chest1Back.showOnStart = false;
			chest2Back.showOnStart = false;
			
			animation1State = chestItem.count >= 1;
			animation2State = chestItem.count >= 2;
			if (IsVisible() == true) UpdateStates();
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			UpdateStates();
		}
		
		public void UpdateStates()
		{
			// Each chest animates while it is shown: chest1 with one chest or more, chest2 with two.
			if (animation1State == true)
			{
				ShowAnimation(chest1Back, animatorIcon1, animatorChest1Type);
			}
			else
			{
				HideAnimation(chest1Back, animatorIcon1);
			}
			if (animation2State == true)
			{
				ShowAnimation(chest2Back, animatorIcon2, animatorChest2Type);
			}
			else
			{
				HideAnimation(chest2Back, animatorIcon2);
			}
		}
		
		public void ShowAnimation(ImageComponent back, Animator animator, int animatorChestType)
		{
			back.Hide();
			// The back image is hidden before this check, so an inactive animator still leaves the
			// front image in place.
			if (animator.isActiveAndEnabled == false) return;
			animator.SetInteger(chestTypeName, animatorChestType);
			animator.SetTrigger(triggerName);
		}
		
		public void HideAnimation(ImageComponent back, Animator animator)
		{
			back.Show();
			if (animator.isActiveAndEnabled == false) return;
			animator.StopPlayback();
		}
		
		public void ShowTimeHint()
		{
			if (hintTime.IsVisible() == false)
			{
				hintTime.Show();
				// The hint hides itself after a 2 second delay. Repeated taps while it is visible
				// do not restart it.
				hintTime.Hide(AppearanceParameters.Default().ReplaceDelay(2f));
			}
		}
	}
}
