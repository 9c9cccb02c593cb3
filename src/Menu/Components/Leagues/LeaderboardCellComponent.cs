/*
 * Renders one leaderboard row from an Item handed over by the list view, as either a thin
 * separator or a ranked player entry. SetInfo stores the item and click handler, picks the layout
 * height and visible container, and shows the rank as a place icon, a plain number or nothing. It
 * then fills the avatar, name and stats. The row is tinted one colour for the local player and
 * another for everyone else. The stored item is later passed to the hover tip window and to the
 * click handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.ServerApi;

namespace BRINOLIO.Menu.Components.Leagues
{
	public class LeaderboardCellComponent : ButtonWithTipComponent<UserTipWindowType>
	{
		[Header("Loaderboard Cell Component")]
		public WindowComponent containerContent;
		public WindowComponent containerSeparator;
		public Sprite[] placeIcons;

		public ImageComponent numberIcon;
		public TextComponent number;

		public LinkerComponent avatar;
		public TextComponent username;
		public TextComponent score;
		public TextComponent victories;
		public TextComponent defeats;
		public Color myColor;
		public Color otherColor;

		public LayoutElement layoutElement;

		private LeaderboardViewComponent.Item item;
		private Action<LeaderboardViewComponent.Item> onClick;

		public float separatorHeight = 4f;
		public float contentHeight = 100f;

		/// <summary>
		/// Hands the stored row item to the tip window, so the tip always describes whichever
		/// player this cell was last bound to.
		/// </summary>
		public override void OnParametersPass(UserTipWindowType window)
		{
			window.OnParametersPass(this.item);
		}

		public void SetInfo(LeaderboardViewComponent.Item item, Action<LeaderboardViewComponent.Item> onClick)
		{
			this.item = item;
			this.onClick = onClick;

			this.transform.localScale = Vector3.one;

			if (item.separator == true)
			{
				this.layoutElement.preferredHeight = this.separatorHeight;
				this.containerContent.Hide();
				this.containerSeparator.Show();
			} else
			{
				// Position 0 is treated as unranked and shows no rank.
				this.layoutElement.preferredHeight = this.contentHeight;
				this.containerContent.Show();
				this.containerSeparator.Hide();

				if (item.position == 0)
				{
					this.number.Hide(isAnimated: true);
					this.numberIcon.Hide(isAnimated: true);
				} else if (item.position <= this.placeIcons.Length)
				{
					this.number.Hide(isAnimated: true);
					this.numberIcon.Show(isAnimated: true);
					this.numberIcon.SetImage(this.placeIcons[item.position - 1]);
				} else
				{
					this.number.Show(isAnimated: true);
					this.numberIcon.Hide(isAnimated: true);
					this.number.SetValue(item.position);
				}

				if (this.avatar != null)
				{
					this.avatar.Get<ProfileAvatarComponent>().SetInfo(item.userScore.avatarIndex, item.userScore.avatarBorderIndex);
				}
				this.username.SetText(item.userScore.name);

				this.SetEnabled();
				this.SetCallback(OnShowProfile);

				this.score.SetValue(item.userScore.score);
				this.victories.SetValue(item.userScore.wins);
				this.defeats.SetValue(item.userScore.defeats);

				// The local player is recognised by comparing the row's userId with the
				// serverUserId of local profile 0.
				var ui = this.item.userScore.userId == SocialUtils.GetActive().GetLocalProfile (0).serverUserId;
				this.SetColors(ui == true ? this.myColor : this.otherColor);
			}
		}

		public override void SetColors(Color color)
		{
			base.SetColors(color);

			// Text colours are applied only once SetInfo has stored an item; before that only the
			// base colouring runs.
			if (this.item == null) return;

			this.number.SetTextColor(color);
			this.username.SetTextColor(color);
			this.score.SetTextColor(color);
			this.victories.SetTextColor(color);
			this.defeats.SetTextColor(color);
		}

		private void OnShowProfile()
		{
			if (this.onClick != null) this.onClick(this.item);
		}

	}
}
