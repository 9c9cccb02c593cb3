/*
 * Writes a production speed coefficient into the house module of selected gameplay points, either
 * every point or those whose index field appears in pointIndex.
 */
using System.Linq;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionSetProductionCoefficient : ActionInfoBase
	{
		public int[] pointIndex;
		public bool allPoints;
		public float productionCoefficient = 1f;

		public override void UseAction(TriggerItem triggerItem)
		{
			var points = Battle.current.gameplay.points;
			for (int i = 0; i < points.Count; ++i)
			{
				var point = points[i];
				if (this.allPoints == false && this.pointIndex.Contains(point.index) == false)
					continue;
				// The value replaces the previous coefficient rather than scaling it, so applying
				// 2 twice still leaves 2.
				point.houseModule.values.productionSpeedCoefficient = this.productionCoefficient;
			}
		}
	}
}
