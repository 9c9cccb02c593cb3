/*
 * Draws the wins chest, which has a countdown phase followed by a phase that counts wins as
 * "count/countMax". SetInfo redraws on every call and sets the animation flag, applying it now if
 * visible or else on OnShowBegin. The two hint methods make sure only one hint is showing at a
 * time.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class WinsChestComponent : ButtonComponent
	{
		public IconSize iconSize = IconSize.Normal;
		public WindowComponent hintTime;
		public WindowComponent hintCount;
		public WindowComponent readyContainer;
		public ImageComponent iconBack;
		public ImageComponent icon;
		public TextComponent count;
		public TextComponent time;
		public Animator animator;
		public string triggerName;
		public string chestTypeName;
		public int animatorChestType;

		private bool animationState;

		public void SetInfo(IProfileChests chests, ProfileChests.WinsChest chestItem)
		{
			// readyContainer follows the chest's own ready flag. The local ready below only means
			// the timer has run out.
			readyContainer.ShowHide(chestItem.ready);
			bool ready = chestItem.sec <= 0;
			icon.ShowHide(ready);
			count.SetText(string.Format("{0}/{1}", chestItem.count, chestItem.countMax));
			// The count text and the timer text never show together. The count appears once sec
			// reaches 0, and the timer appears while sec is above 0.
			count.ShowHide(chestItem.sec <= 0);
			time.SetValue((long)chestItem.sec);
			time.ShowHide(chestItem.sec > 0);

			ChestInfo info = ChestsManager.GetItem(chestItem.id);
			Sprite spr = info.GetIcon(iconSize);
			iconBack.SetImage(spr);
			icon.SetImage(spr);
			iconBack.showOnStart = false;
			
			// The chest animates only after the timer ends and the wins are complete. For example,
			// sec 0 with 3/3 animates, while sec 0 with 2/3 does not.
			animationState = ready == true && chestItem.count >= chestItem.countMax;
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
			// The static back icon is hidden while the animator plays and shown again when
			// playback stops.
			iconBack.Hide();
			animator.SetInteger(chestTypeName, animatorChestType);
			animator.SetTrigger(triggerName);
		}
		
		public void HideAnimation()
		{
			iconBack.Show();
			animator.StopPlayback();
		}
		
		public void ShowTimeHint()
		{
			if (hintTime.IsVisible() == false)
			{
				// Hiding the other hint first keeps the two hints from overlapping. Each hint
				// hides itself after 2 seconds.
				hintCount.Hide();
				hintTime.Show();
				hintTime.Hide(AppearanceParameters.Default().ReplaceDelay(2f));
			}
		}
		
		public void ShowCountHint()
		{
			if (hintCount.IsVisible() == false)
			{
				hintTime.Hide();
				hintCount.Show();
				hintCount.Hide(AppearanceParameters.Default().ReplaceDelay(2f));
			}
		}
	}
}
