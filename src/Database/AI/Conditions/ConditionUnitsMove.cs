/*
 * Passes when any unit group in the battle matches all configured filters: minimum needed and
 * spawned counts, source and target points, owner relation to the local player, and share of its
 * route already travelled.
 */
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionUnitsMove : ConditionInfoBase
	{
		[Header("Units attributes")]
		public PlayersModule.PlayersFilter groupOwner;
		public int groupMinSpawnedCount = -1;
		public int groupNeedCount = -1;
		public int pointFrom = -1;
		public int pointTo = -1;
		public float progress = -1f;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			if (!base.CheckCondition(triggerItem))
				return false;
			var me = Battle.current.players.me;
			IntrusiveList<UnitGroup> groups = Battle.current.units.groups;
			UnitGroup unitGroup = groups.first;
			while (unitGroup != null)
			{
				UnitGroup it = unitGroup;
				unitGroup = unitGroup.next;
				if(it.needCount < this.groupNeedCount)
					continue;
				if(it.spawnedCount < this.groupMinSpawnedCount)
					continue;
				// A negative filter, or a group whose point index is negative, skips the point
				// test.
				if(this.pointFrom >= 0 && it.fromPoint.index >= 0 && it.fromPoint.index != this.pointFrom)
					continue;
				if(this.pointTo >= 0 && it.toPoint.index >= 0 && it.toPoint.index != this.pointTo)
					continue;
				if(!Battle.current.players.CompareMyRelations(me, it.owner, this.groupOwner))
					continue;
				if (this.progress >= 0f)
				{
					// Groups whose closest distance is still infinite are skipped.
					if(float.IsInfinity(it.minDistanceToTarget))
						continue;
					// For example, a route length of 10 and a closest distance of 2.5 give a
					// progress of 0.75, which passes a progress setting of 0.5.
					var routeProgress = 1f - it.minDistanceToTarget / it.route.GetLength();
					if(routeProgress < progress)
						continue;
				}
				return true;
			}
			return false;
		}
	}
}
