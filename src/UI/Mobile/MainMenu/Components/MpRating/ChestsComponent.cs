/*
 * Shows the player's chests: one free chest, one wins chest and a row of slot chests, each with a
 * tap handler. SetInfo stores the profile and redraws every chest. Each open handler reads the
 * current chest from that stored profile, so SetInfo must run before any tap. After a successful
 * open the handler calls SetInfo again so the view matches the new chest state. A failed open only
 * logs a warning and leaves the view as it was.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.MainMenu.Components.Shop;

using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class ChestsComponent : WindowComponent
	{
		public FreeChestComponent freeChest;
		public WinsChestComponent winsChest;
		public SlotChestComponent[] slots;
		public ButtonComponent addChestButton;
		
		private IProfile profile;
		
		public void SetInfo(IProfile profile)
		{
			this.profile = profile;
			// The profile must be an ILocalProfile, since chests are read only from that
			// interface.
			IProfileChests chests = (profile as ILocalProfile).chests;
			freeChest.SetInfo(chests, chests.GetFreeChest());
			winsChest.SetInfo(chests, chests.GetWinsChest());
			for (int i = 0; i < slots.Length; i++)
			{
				// Array position i maps to slot id i + 1, so slots[0] shows slot 1. The
				// per-iteration copy means each callback captures its own id rather than the loop
				// variable.
				int slotId = i + 1;
				slots[i].SetInfo(chests, chests.GetSlotChest(slotId));
				slots[i].SetCallback(() => DoSlotOpen(slotId));
			}
			freeChest.SetCallback(DoFreeOpen);
			winsChest.SetCallback(DoWinsOpen);
			addChestButton.SetCallback(DoAddChest);
		}
		
		public void DoAddChest()
		{
			Debug.Log("DoAddChest");
			MainMenuScreen screen = WindowSystem.FindOpened<MainMenuScreen>();
			// Switches the carousel to the shop, then scrolls the shop to its chest-for-gems
			// entry.
			screen.MoveToShop((comp) => {
				ShopComponent chests = comp as ShopComponent;
				Debug.Log("MoveTo: " + chests.chestForGems);
				chests.MoveTo(chests.chestForGems);
			});
		}
		
		public void DoFreeOpen()
		{
			Debug.Log("DoFreeOpen");

			IProfileChests chests = (profile as ILocalProfile).chests;
			ProfileChests.FreeChest chest = chests.GetFreeChest();
			if (chest.ready == true)
			{
				ChestsManager.OpenChest(chest.id, (result) => {
					if (result == false)
					{
						Debug.LogWarning(string.Format("Open by id: {0} failed!", chest.id));
						return;
					}
					SetInfo(profile);
				});
			}
			else
			{
				// A free chest that is not ready only gets a brief waiting-time hint.
				freeChest.ShowTimeHint();
			}
		}
		
		public void DoWinsOpen()
		{
			Debug.Log("DoWinsOpen");

			IProfileChests chests = (profile as ILocalProfile).chests;
			ProfileChests.WinsChest chest = chests.GetWinsChest();
			if (chest.ready == true)
			{
				ChestsManager.OpenChest(chest.id, (result) => {
					if (result == false)
					{
						Debug.LogWarning(string.Format("Open by id: {0} failed!", chest.id));
						return;
					}
					SetInfo(profile);
				});
			}
			else
			{
				// A wins chest that is not ready is still counting down while sec is above zero,
				// so it gets the time hint. Otherwise it is waiting on wins and gets the count
				// hint.
				if (chest.sec > 0f)
				{
					winsChest.ShowTimeHint();
				}
				else
				{
					winsChest.ShowCountHint();
				}
			}
		}
		
		public void DoSlotOpen(int slotId)
		{
			Debug.Log("DoSlotOpen: " + slotId);

			IProfileChests chests = (profile as ILocalProfile).chests;
			ProfileChests.SlotChest chest = chests.GetSlotChest(slotId);
			// An empty slot has no chest, so tapping it does nothing.
			if (chest != null)
			{
				ChestsManager.OpenChest(chest.id, (result) => {
					if (result == false)
					{
						Debug.LogWarning(string.Format("Open by id: {0} failed!", chest.id));
						return;
					}
					SetInfo(profile);
				});
			}
		}
	}
}
