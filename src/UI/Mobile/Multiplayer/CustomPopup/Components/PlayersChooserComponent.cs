/*
 * Shows a row of buttons, each tied to a player count and a map mode, for choosing a custom room's
 * size. SetInfo greys out and disables every button whose player count is below the number of
 * currently occupied slots. It gives the rest click handlers and marks the button matching the
 * room's matching result as selected. A click only has an effect for the room host: it reports the
 * item through the callback set by SetCallback, then moves the selection. prevIndex keeps the
 * selected position between calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Managers;
using BRINOLIO.UI.Components;
using BRINOLIO.UI.Menu;

namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components
{
	public class PlayersChooserComponent : WindowComponent
	{
		[Serializable]
		public class Item
		{
			public int playersCount;
			public Database.Map.Mode mode;
			public ButtonComponent button;
			
			public void Reset()
			{
				this.button.RemoveAllCallbacks();
			}
			
			public void SetCallback(Action callback)
			{
				this.button.SetCallback(callback);
			}
			
			public void SetActive()
			{
				this.button.SetEnabled();
				this.button.SetAlpha(1f);
			}
			
			public void SetInactive()
			{
				this.button.SetDisabled();
				this.button.SetAlpha(0.2f);
			}
		}
		
		public Item[] items;
		
		private Action<Item> callback;
		
		private int prevIndex = -1;
		
		public void SetInfo(CustomGameManager.Room room)
		{
			// Without a matching result, nothing is changed and the buttons keep their earlier
			// state.
			if (room.matchingResult == null)
			{
				return;
			}
			// The slot index is zero-based, so a last occupied index of 2 gives 3 players, and
			// only items offering 3 or more stay clickable.
			int playersCount = CustomGameManager.GetLastOccupiedSlotIndex() + 1;
			this.SetMinPlayers(playersCount);
			int roomPlayers = room.matchingResult.players;
			Database.Map.Mode roomMode = room.matchingResult.mode;
			for (int i = 0; i < this.items.Length; i++)
			{
				Item item = this.items[i];
				if (item.playersCount == roomPlayers &&
				    item.mode == roomMode)
				{
					this.Select(i);
					// Only the first item matching both count and mode is selected; with no match,
					// the previous selection is left as it was.
					break;
				}
			}
		}
		
		public void SetCallback(Action<Item> callback)
		{
			this.callback = callback;
		}
		
		/// <summary>
		/// The index must lie within items, because only the previous index is range-checked. The
		/// selected item is shown by disabling its button, so it cannot be clicked again until
		/// another is chosen.
		/// </summary>
		public void Select(int index)
		{
			if (this.prevIndex >= 0 &&
			    this.prevIndex < this.items.Length)
			{
				this.items[this.prevIndex].button.SetEnabled();
			}
			this.items[index].button.SetDisabled();
			this.prevIndex = index;
		}
		
		private void SetMinPlayers(int playersCount)
		{
			for (int index = 0; index < this.items.Length; index++)
			{
				// The for-loop variable is shared by every iteration's delegate, so each handler
				// captures its own copy. Otherwise every button would report the final loop value.
				int index2 = index;
				Item item = this.items[index];
				item.Reset();
				if (item.playersCount >= playersCount)
				{
					item.SetCallback(delegate()
					                 {
						this.OnClick(index2);
					});
					item.SetActive();
				}
				else
				{
					item.SetInactive();
				}
			}
		}
		
		public void OnClick(int index)
		{
			if (BRINOLIO.Managers.CustomGameManager.GetRoom().IsHost())
			{
				if (this.callback != null)
				{
					this.callback(this.items[index]);
				}
				this.Select(index);
			}
		}
	}
}
