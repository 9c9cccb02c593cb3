/*
 * A ranker for domination mode. Update recounts own, neutral and enemy domination points before
 * the base update runs, and GetAttackRank uses those counts to raise the ranks of domination
 * points. Relocation ranks for domination points are built from their distances to enemy points
 * instead of by the base ranker.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using UnityEngine;
using C5;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Modes
{
	public class AI6DominationRanker : AI6Ranker
	{
		private readonly int totalDominationPointsCount;

		private int ownDominationPointsCount;
		private int enemyDominationPointsCount;

		public AI6DominationRanker(AI6ComplexityInfo difficulty, AI6MapState mapState)
			: base(difficulty, mapState)
		{
			// Counted once at construction. The per-update counts are derived against this fixed
			// total.
			totalDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, null);
		}

		public override void Update(float elapsed, Player player)
		{
			ownDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, player);
			int neutralDominationPointsCount = AI6Shared.GetObjectivePointsCount(ModType.Domination, Battle.current.players.neutral);
			// Enemy is every point that is neither ours nor neutral, so all opponents are pooled
			// together.
			enemyDominationPointsCount = totalDominationPointsCount - ownDominationPointsCount - neutralDominationPointsCount;

			base.Update(elapsed, player);
		}

		protected override Rank GetAttackRank(Player player, PointInfo point)
		{
			Rank rank = base.GetAttackRank(player, point);
			if (rank != null && point.isDominationPoint)
			{
				int maxPointsOwnedByOnePlayer = Mathf.Max(ownDominationPointsCount, enemyDominationPointsCount);
				// Domination points rise in rank as one side nears holding them all. The divisor
				// is the number of points the leader lacks, and is at least one when one side
				// holds every point.
				float coeff = 0.2f + (maxPointsOwnedByOnePlayer + Mathf.Abs((float)ownDominationPointsCount - enemyDominationPointsCount))
					/ Mathf.Max(1, totalDominationPointsCount - maxPointsOwnedByOnePlayer);

				// Example: total 5, own 3, enemy 1 gives max 3 and coeff 0.2 + (3 + 2) / 2 = 2.7.
				// Rank 10 becomes 37. Because of Abs, a negative rank also rises: -10 becomes 17.
				float r = rank.rank + Mathf.Abs(rank.rank) * coeff;
				rank.rank = r;
			}

			return rank;
		}

		protected override Rank GetRelocationRank(Player player, PointInfo point)
		{
			if (point.isDominationPoint)
			{
				float nearestDistance = AI6Shared.GetMinDistanceToEnemyPoints(point, player);
				float avgDistance = AI6Shared.GetAvgDistanceToEnemyPoints(point, player);
				// No relocation rank when either distance is zero.
				if (nearestDistance == 0.0f || avgDistance == 0.0f)
					return null;

				float equilibriumDistance = avgDistance;
				int need = GetRelocationNeed(player, point, equilibriumDistance);
				// The rank value is the distance to the nearest enemy point, while the average
				// distance sets the need.
				float r = nearestDistance;
				return rankPool.Allocate(RankType.Relocation, point, r, need);
			}
			else
			{
				Rank rank = base.GetRelocationRank(player, point);
				return rank;
			}
		}
	}
}
