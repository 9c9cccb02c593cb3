/*
 * Raises attack ranks for king-of-the-hill points. The boost grows as our score moves away from
 * the average and as the lowest score falls relative to the maximum.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Modes
{
	public class AI6KingOfTheHillRanker : AI6Ranker
	{
		public AI6KingOfTheHillRanker(AI6ComplexityInfo difficulty, AI6MapState mapState)
			: base(difficulty, mapState)
		{
		}

		protected override Rank GetAttackRank(Player player, PointInfo point)
		{
			Rank rank = base.GetAttackRank(player, point);
			if (rank != null && point.isKingOfTheHillPoint)
			{
				int playersCount = Battle.current.players.players.Length - 1;
				float currentScore = player.kingOfTheHillScore;
				float maxScore = Battle.current.map.preferences.kingOfTheHillFFAScore;
				float minScore, avgScore;
				AI6Shared.GetKingOfTheHillPointStats(player, out minScore, out avgScore);
				// playersCount excludes one entry of the players array. Example: 3 entries,
				// maxScore 100, min 50, current 40, avg 60 gives 200 × (1 - 50/200) × 20 = 3000.
				float coeff = 200.0f * (1.0f - minScore / (playersCount * maxScore)) * Mathf.Abs(currentScore - avgScore);

				// A negative base rank is raised to zero before the boost is added.
				float r = Mathf.Max(0.0f, rank.rank) + coeff;
				rank.rank = r;
			}

			return rank;
		}
	}
}
