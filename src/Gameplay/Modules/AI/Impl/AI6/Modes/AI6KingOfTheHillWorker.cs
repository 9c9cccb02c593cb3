/*
 * Lets attacks or defenses on king-of-the-hill points go ahead with a partial plan when our score
 * strays far from the average.
 */
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Modes
{
	internal class AI6KingOfTheHillWorker : AI6Worker
	{
		public AI6KingOfTheHillWorker(AI6 ai, Player player, AI6MapState mapState)
			: base(ai, player, mapState)
		{
		}

		protected override bool ShouldAttackOrDefend(AI6Ranker.Rank rank, int unitsDeficit, List<AttackDefendSendInfo> sendInfos)
		{
			bool result = base.ShouldAttackOrDefend(rank, unitsDeficit, sendInfos);
			if (result)
				return true;

			if (rank.point.isKingOfTheHillPoint)
			{
				float currentScore = player.kingOfTheHillScore;
				float minScore, avgScore;
				AI6Shared.GetKingOfTheHillPointStats(player, out minScore, out avgScore);
				// Example: current 30 and average 60 give 30/30 = 1. With need 12, the deficit
				// must be below 12/3 = 4 in integers.
				float difference = Mathf.Abs(currentScore - avgScore) / Mathf.Min(currentScore, avgScore);
				if (difference >= 0.5f && unitsDeficit < rank.need/3)
				{
					return true;
				}
			}

			return false;
		}
	}
}
