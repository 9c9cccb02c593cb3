/*
 * Defers actions in multiplayer so they follow the simulation's tick timeline, while single-player
 * actions run at once. Each queued action carries the tick it was added on; a rollback discards
 * those from that tick on, and RunUpToTick runs and removes the front entries up to a tick.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace BRINOLIO.Gameplay.Modules
{
	[System.Serializable]
	public class EventDelegateModule : ModuleBase
	{
		private struct Item
		{
			public long   tick;
			public Action action;
		}

		private readonly List<Item> tempItems = new List<Item>();

		public EventDelegateModule(Battle battle, UI.Gameplay.Gameplay.GameplayComponent root) :
			base(battle, root)
		{
		}

		public void AddDelegate(Action action)
		{
			if (!battle.parameters.common.isMultiplayer)
			{
				action();
				return;
			}

			var item = new Item {tick = battle.GetTick(), action = action};
			tempItems.Add(item);
		}

		public void RollBackTo(long tick)
		{
			tempItems.RemoveAll(x => x.tick >= tick);
		}

		public void RunAll()
		{
			for (var i = 0; i < tempItems.Count; i++)
			{
				tempItems[i].action();
			}
		}

		public void RunUpToTick(long oldestTick)
		{
			var itemsCount = 0;
			for (var i = 0; i < tempItems.Count; i++)
			{
				var item = tempItems[i];

				// Stops at the first later item, so items queued behind it stay even if their tick
				// is older.
				if (item.tick > oldestTick) break;

				item.action();
				itemsCount++;
			}

			if (itemsCount > 0)
			{
				tempItems.RemoveRange(0, itemsCount);
			}
		}

		public override void OnUnload(Action callback)
		{
			RunAll();
			tempItems.Clear();
			base.OnUnload(callback);
		}
	}
}
