/*
 * A map-specific ranker moves through three states. At first only point 14 gets an attack rank.
 * Any group sent to that point, whoever sends it, starts the develop phase. In that phase the
 * listed player-side points get no attack rank. The phase ends when non-bot players have captured
 * every listed point, or when battle time reaches the timeout. The sends and captures arrive
 * through event listeners added in the constructor; the timeout is checked in Update.
 */
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6.Custom
{
	/// <summary>
	/// Sends initial units and waits for player to develop on his end.
	/// </summary>
	internal class AI6Map11001 : AI6CustomFactory
	{
		static readonly int testAttackTargetPointIndex = 14;
		/// <summary>
		/// Points that count as the player's side; each has a matching flag in
		/// playerSidePointsCaptured.
		/// </summary>
		static readonly int[] playerSidePointIndexes = { 8, 3, 2, 12, 6, 14, 5, 7 };

		/// <summary>
		/// Compared with total battle time, not with time spent in the develop phase. If the test
		/// attack happens at 25 s, the phase ends at 30 s at the latest.
		/// </summary>
		public float playerDevelopTimeout = 30.0f;

		public override AI6Ranker CreateRanker(AI6ComplexityInfo difficulty, AI6MapState mapState)
		{
			return new Ranker(difficulty, mapState, playerDevelopTimeout);
		}

		private class Ranker : AI6Ranker
		{
			private enum State
			{
				PerformingTestAttack,
				LettingPlayerDevelop,
				Normal,
			}

			private readonly float playerDevelopTimeout;
			private State state;
			private readonly bool[] playerSidePointsCaptured;

			public Ranker(AI6ComplexityInfo difficulty, AI6MapState mapState, float playerDevelopTimeout)
				: base(difficulty, mapState)
			{
				this.playerDevelopTimeout = playerDevelopTimeout;
				state = State.PerformingTestAttack;

				playerSidePointsCaptured = new bool[playerSidePointIndexes.Length];
				for (int i = 0; i < playerSidePointIndexes.Length; i++)
				{
					PointInfo point = Battle.current.gameplay.points[playerSidePointIndexes[i]];
					Player owner = point.GetOwner();
					// Points already held by a non-bot, non-neutral owner when the ranker is
					// created count as captured from the start.
					bool isPlayersPoint = !owner.isBot && !owner.info.isNeutral;
					if (isPlayersPoint)
					{
						playerSidePointsCaptured[i] = true;
					}
				}

				Battle.current.units.onSendGroup.AddListener(OnSendGroup);
				Battle.current.gameplay.onPointCatched.AddListener(OnPointCatched);
			}

			private void OnSendGroup(UnitGroup group)
			{
				if (state == State.PerformingTestAttack && group.toPoint.index == testAttackTargetPointIndex)
				{
					state = State.LettingPlayerDevelop;
				}
			}

			private void OnPointCatched(Player player, Point point)
			{
				// Only captures by non-bot players during the develop phase are recorded.
				if (state == State.LettingPlayerDevelop && !player.isBot)
				{
					PointInfo pointInfo = (PointInfo) point.info;
					int pointIndex = pointInfo.index;
					int playerSidePointIndex = System.Array.IndexOf(playerSidePointIndexes, pointIndex);
					if (playerSidePointIndex != -1)
					{
						playerSidePointsCaptured[playerSidePointIndex] = true;
						// Moves to Normal once every flag is true.
						bool allCaptured = !playerSidePointsCaptured.Contains(false);
						if (allCaptured)
						{
							state = State.Normal;
						}
					}
				}
			}

			public override void Update(float elapsed, Player player)
			{
				if (state == State.LettingPlayerDevelop)
				{
					float battleTime = Battle.current.GetBattleTime();
					if (battleTime >= playerDevelopTimeout)
					{
						state = State.Normal;
					}
				}

				base.Update(elapsed, player);
			}

			protected override Rank GetAttackRank(Player player, PointInfo point)
			{
				switch (state)
				{
					case State.PerformingTestAttack:
						if (point.index == testAttackTargetPointIndex)
						{
							// Rank 1000 with need 5. Every other point returns null in this state,
							// so the test target is the only attack target.
							return rankPool.Allocate(RankType.Attack, point, 1000, 5);
						}
						return null;
					case State.LettingPlayerDevelop:
						if (playerSidePointIndexes.Contains(point.index))
							return null;
						// Points not in the list fall through to base ranking, as every point does
						// in Normal.
						break;
				}

				Rank rank = base.GetAttackRank(player, point);
				return rank;
			}
		}
	}
}
