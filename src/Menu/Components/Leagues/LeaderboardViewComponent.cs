/*
 * Turns server score lists into a row model and binds each row to a LeaderboardCellComponent.
 * SetData builds the items array as the main list, then one separator, then the caller's own
 * entries. UpdateData pushes every item into a cell, and GetRowHeight reads the same array so each
 * row is sized to match its kind.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.ServerApi;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Managers.SocialPlatforms;
using System;

namespace BRINOLIO.Menu.Components.Leagues
{
	public class LeaderboardViewComponent : ListComponent
	{
		[System.Serializable]
		public class Item
		{
			public bool separator;
			public BoardTO.UserScore userScore;
			public int position;

			public Item()
			{
				this.separator = true;
			}

			public Item(BoardTO.UserScore userScore)
			{
				this.position = userScore.position;
				this.userScore = userScore;
				this.separator = false;
			}
		}

		public Item[] items;

		public LinkerComponent myScoreLink;

		private bool showPopupOnHover;
		private Action<Item> onClick;

		public float separatorHeight = 4f;
		public float itemHeight = 100f;

		public LeaderboardCellComponent GetFirst()
		{
			return this.GetItem<LeaderboardCellComponent>(0);
		}

		/// <summary>
		/// Uses this component's own height fields, which are separate from the cell's layout
		/// heights, so the two sets of values can differ.
		/// </summary>
		public override float GetRowHeight(int row)
		{
			if (items[row].separator == true) return separatorHeight;
			return itemHeight;
		}

		public void SetError()
		{
			Hide();
		}

		public void SetData(List<BoardTO.UserScore> data, List<BoardTO.UserScore> myData, long highlightUserId, bool showPopupOnHover, Action<Item> onClick)
		{
			this.onClick = onClick;
			this.showPopupOnHover = showPopupOnHover;
			// A null list keeps the previous items, while the click handler and hover flag are
			// still replaced.
			if (data == null) return;
			
			bool contains = data.FirstOrDefault(x => x.userId == highlightUserId) != null;
			// When the highlighted user already appears in the main list, their own entries are
			// dropped. For example, 10 scores plus 1 own entry give 12 items with the separator at
			// index 10, but only 11 items, ending with the separator, if that user is among the
			// 10.
			if (contains == true) myData.Clear();

			items = new Item[data.Count + 1+ myData.Count];

			int i = 0;
			for (; i < data.Count; i++)
			{
				items[i] = new Item(data[i]);
			}

			items[data.Count] = new Item();

			int j = data.Count + 1;
			int k = 0;
			for (; j < data.Count + myData.Count + 1; j++)
			{
				items[j] = new Item(myData[k]);

				k++;
			}
			UpdateData();
		}

		public void UpdateData()
		{
			this.SetItems<LeaderboardCellComponent>(this.items.Length, (element, index) => {
				element.SetTransformAs(this.source);
				element.SetInfo(this.items[index], this.OnClick);
				element.SetHoverState(this.showPopupOnHover);
			});
		}

		private void OnClick(Item item)
		{
			if (this.onClick != null) this.onClick(item);
		}

	}
}
