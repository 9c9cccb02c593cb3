/*
 * A custom worker vetoes single attack or defense sources through CanSendUnitsForAttackOrDefense.
 * The wave period is read from the emitPeriod of the map's first auto-skill spline, and the wave
 * phase is the battle time modulo that period. Each rank type checks this only when its settings
 * flag is on; otherwise the base decision stands.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Custom
{
	/// <summary>
	/// Predicts freeze wave timing and holds back attacks and defenses that would not reach the target before the next wave.
	/// </summary>
	internal class AI6Map17005 : AI6CustomFactory
	{
		public bool avoidFreezeWaveForAttacks = true;
		public bool avoidFreezeWaveForDefenses = true;
		public float refreshTimeAfterFreezeWave = 2.0f;

		public override AI6Worker CreateWorker(AI6 ai, Player player, AI6MapState mapState)
		{
			return new Worker(ai, player, mapState, this);
		}

		private class Worker : AI6Worker
		{
			private readonly AI6Map17005 settings;
			private readonly float freezeWaveInterval;

			public Worker(AI6 ai, Player player, AI6MapState mapState, AI6Map17005 settings)
				: base(ai, player, mapState)
			{
				this.settings = settings;
				freezeWaveInterval = Battle.current.map.environment.autoSkills.skillSplines[0].emitPeriod;
			}

			protected override bool CanSendUnitsForAttackOrDefense(AI6Ranker.Rank rank, PointInfo sourcePoint, int units)
			{
				bool canSend = base.CanSendUnitsForAttackOrDefense(rank, sourcePoint, units);
				if (!canSend)
					return false;

				bool isAttackOrDefense = (rank.type == AI6Ranker.RankType.Attack && settings.avoidFreezeWaveForAttacks) || (rank.type == AI6Ranker.RankType.Defense && settings.avoidFreezeWaveForDefenses);
				if (isAttackOrDefense)
				{
					float travelTime = AI6Shared.GetDistanceBetweenPoints(rank.point, sourcePoint);
					float timeFromStart = Battle.current.GetBattleTime();
					// Time modulo interval. Example: interval 20, battle time 47 gives progress 7,
					// which leaves 13 s before the next wave.
					float currentFreezeWaveProgress = timeFromStart - Mathf.Floor(timeFromStart/freezeWaveInterval)*freezeWaveInterval;
					// No sends during the first refreshTimeAfterFreezeWave seconds of each period.
					if (currentFreezeWaveProgress < settings.refreshTimeAfterFreezeWave)
						return false;

					float timeBeforeFreezeWave = freezeWaveInterval - currentFreezeWaveProgress;
					float travelTimeToTarget = travelTime /player.unitsSpeed;
					// Units spawn in rows of 8. The division is done in integers, so 20 units
					// count as 2 rows. Strike time is travel time plus row spawn time and must fit
					// within the time left before the wave.
					float rowsCount = units/8;
					float spawnTime = rowsCount*AI6Shared.GetUnitsRowSpawnTime(player);
					float timeToStrikeTarget = travelTimeToTarget + spawnTime;
					canSend = timeBeforeFreezeWave >= timeToStrikeTarget;

					if (!canSend)
						return false;
				}

				return true;
			}
		}
	}
}
