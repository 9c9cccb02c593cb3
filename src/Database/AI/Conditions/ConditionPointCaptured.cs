/*
 * Passes after the base counter check when the point at list position index has changed hands
 * between two players who are enemies of each other.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using UnityEngine;

namespace BRINOLIO.Database.AI.Conditions
{
	public class ConditionPointCaptured : ConditionInfoBase
	{
		[Header("Point attributes")]
		public int index;

		public override bool CheckCondition(TriggerItem triggerItem)
		{
			if (!base.CheckCondition(triggerItem))
				return false;
			// An index outside the points list simply fails the check.
			if (this.index < 0 || this.index >= Battle.current.gameplay.points.Count)
				return false;
			var point = Battle.current.gameplay.points[this.index];
			var oldOwner = point.GetOldOwner();
			var owner = point.GetOwner();
			// A missing old owner, or an owner that has not changed, does not count as a capture.
			if (oldOwner == null || oldOwner == owner)
				return false;
			if (!Battle.current.players.CompareMyRelations(oldOwner, owner, PlayersModule.PlayersFilter.Enemies))
				return false;
			return true;
		}
	}
}
