/*
 * Cuts free units on owned domination points after the base calculation, and cuts them harder the
 * more domination points the enemy holds, so fewer units leave those points.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Modes
{
	internal class AI6DominationWorker : AI6Worker
	{
		private readonly int totalDominationPointsCount;

		public AI6DominationWorker(AI6 ai, Player player, AI6MapState mapState)
			: base(ai, player, mapState)
		{
			totalDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, null);
		}

		protected override int CalculateFreeUnits(List<AI6Ranker.Rank> ranks, AI6Ranker ranker)
		{
			int baseFreeUnits = base.CalculateFreeUnits(ranks, ranker);

			int ownDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, player);
			int neutralDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, Battle.current.players.neutral);
			int enemyDominationPointsCount = totalDominationPointsCount - ownDominationPointsCount - neutralDominationPointsCount;

			// Example: 5 points with 2 held by the enemy gives factor 2/3 × 2/4 = 1/3. A point
			// with 30 available and 20 free keeps max(0, 20 - 10) = 10 as its free count.
			float freeUnitsReductionFactor = (2.0f/3.0f) * ((float)enemyDominationPointsCount / Mathf.Max(1, totalDominationPointsCount-1));
			for (int i = 0; i < freeUnits.Length; i++)
			{
				// Points with no free units are skipped.
				if (freeUnits[i] == 0)
					continue;

				PointInfo point = Battle.current.gameplay.points[i];
				if (point.isDominationPoint)
				{
					int pointFreeUnits = freeUnits[i];
					AI6MapState.PointState pointState = mapState.GetPointState(point);
					float pointAvailableUnits = pointState.availableUnits;
					int unitsToKeepHome = (int) Mathf.Max(0, pointFreeUnits - pointAvailableUnits * freeUnitsReductionFactor);
					freeUnits[i] = unitsToKeepHome;
				}
			}

			// Returns the total from the base calculation, taken before these per-point cuts.
			return baseFreeUnits;
		}
	}
}
