/*
 * Admin-only console commands under the alias "ch" that act on chests of local profile 0 and
 * report to the Unity log. Open and Start fetch the profile through GetLocalProfileForEdit and
 * hand a callback to the profile, so the "Opening..." or "Starting..." line is logged at once and
 * the outcome arrives later. List reads the chest catalogue from ChestsManager, while Profile only
 * reads the local profile and prints the free chest, the wins chest and each slot chest.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("ch")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Chests : SubModuleBase
	{
		[Executable, Help("Opens the chest by ID")]
		public void Open(int id)
		{
			Debug.Log("Opening...");
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			// The second argument is passed as false. On success the gold and gems from the
			// response are wrapped in a CostResources so they print as one value. On error only
			// the server's error text is logged.
			profile.OpenChest(id, false, (res) =>
			{
				if(!res.WithError())
				{
					Debug.Log(new CostResources(res.data.gold, res.data.gems));
					Debug.Log("Opened");
				}
				else
				{
					Debug.Log("Openening failed: " + res.error.text);
				}
			});
		}

		[Executable, Help("Starts the chest by ID")]
		public void Start(int id)
		{
			Debug.Log("Starting...");
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			// Only success or the error text is reported, because no data from the response is
			// used.
			profile.StartChest(id, (res) =>
			{
				if(!res.WithError())
				{
					Debug.Log("Started");
				}
				else
				{
					Debug.Log("Starting failed: " + res.error.text);
				}
			});
		}

		[Executable, Help("List")]
		public void List()
		{
			Debug.Log("Items:");
			var items = ChestsManager.GetItems();
			for(var i = 0; i < items.Length; i++)
			{
				// Each catalogue entry prints as a tab, then "#", the clientId, a dot and the
				// name, for example "\t#3. name".
				Debug.Log($"\t#{items[i].clientId}. {items[i].name}");
			}
		}

		[Executable, Help("Print Profile Chests")]
		public void Profile()
		{
			// GetLocalProfile is enough here because the command only reads chest state.
			var chests = SocialUtils.GetActive().GetLocalProfile(0).chests;

			Debug.Log("Free Chest:");
			var freeChest = chests.GetFreeChest();
			Debug.Log("\tID: " + freeChest.id);
			Debug.Log("\tReady: " + freeChest.ready);
			// Count and countMax print as a fraction, so a chest with 2 of 5 prints "2/5".
			Debug.Log("\tCount: " + freeChest.count + "/" + freeChest.countMax);
			Debug.Log("\tSeconds to Ready: " + freeChest.sec + ", Reset: " + freeChest.secMax);

			Debug.Log("Wins Chest:");
			var winsChest = chests.GetWinsChest();
			Debug.Log("\tID: " + winsChest.id);
			Debug.Log("\tReady: " + winsChest.ready);
			Debug.Log("\tCount: " + winsChest.count + "/" + winsChest.countMax);
			Debug.Log("\tSeconds to Ready: " + winsChest.sec + ", Reset: " + winsChest.secMax);

			Debug.Log("Slot Chests:");
			foreach (var chest in chests.GetSlotChests())
			{
				// A null slot entry is logged as an error and skipped, and the loop carries on
				// with the remaining slots.
				if (chest != null)
				{
					Debug.Log("\tID: " + chest.id);
					Debug.Log("\tReady: " + chest.ready);
					Debug.Log("\tSlotID: " + chest.slotId);
					Debug.Log("\tClientID: " + chest.clientId);
					Debug.Log("\tSeconds to Ready: " + chest.sec + ", Reset: " + chest.secMax);
				}
				else
				{
					Debug.LogError("Chest is Null. This should never happen.");
				}
			}
		}
	}
}
