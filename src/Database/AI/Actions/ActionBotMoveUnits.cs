/*
 * Orders a transfer of units from one gameplay point to another, with the share of units given as
 * a percentage.
 */
using System.Linq;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionBotMoveUnits : ActionInfoBase
	{
		[Header("Move units attributes")]
		public int sourceIndex;
		public int targetIndex;
		[Header("Percent [0-100]%")]
		public float percent;
		
		public override void UseAction(TriggerItem triggerItem)
		{
			var points = Battle.current.gameplay.points;
			// Points are matched on their index field, not on their list position, and if either
			// point is missing the action does nothing.
			var source = points.FirstOrDefault(x => x.index == sourceIndex);
			if (source == null)
				return;
			var target = points.FirstOrDefault(x => x.index == targetIndex);
			if (target == null)
				return;
			// Go receives a fraction, so a percent of 40 becomes 0.4.
			source.Go(target, this.percent / 100f);
		}
	}
}
