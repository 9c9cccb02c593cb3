/*
 * Chooses and carries out one AI player's unit moves, one decision per Action call. Action first
 * fills the per-point freeUnits array through CalculateFreeUnits, then alternates between an
 * attack pass (attack, defense and upgrade ranks) and a relocation pass, and stops at the first
 * rank that produces sends. Attacks can be split into timed deferred sends so that groups from
 * different distances arrive together. Update counts these down, fires them or cancels their whole
 * batch, and releases the units reserved for them in the map state. Subclasses change the rules
 * through CalculateFreeUnits, CanSendUnitsForAttackOrDefense and ShouldAttackOrDefend.
 */
using System;
using System.Collections.Generic;
using C5;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using static BRINOLIO.Gameplay.Modules.Routes.Module;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6
{
	public class AI6Worker
	{
		private readonly AI6 ai;
		protected readonly Player player;
		protected readonly AI6MapState mapState;
		/// <summary>
		/// Flipped at the start of every Action call, so the attack pass and the relocation pass
		/// take turns, with the first call doing the attack pass.
		/// </summary>
		private bool attackStrategy;

		/// <summary>
		/// Indexed by point index. CalculateFreeUnits briefly stores reserves here as negative
		/// numbers. Once it returns, each entry holds the units the point may send, and points not
		/// owned by this player hold zero. The Try methods read it, so it is only valid after
		/// CalculateFreeUnits has run in the same Action call.
		/// </summary>
		protected readonly int[] freeUnits;
		private readonly GCCache gcCache;
		/// <summary>
		/// Compares y's distance with x's, so sorting puts the largest distance first. Structured
		/// attacks rely on this when they read the maximum distance from index 0.
		/// </summary>
		private readonly IComparer<AttackDefendSendInfo> sendInfoDistanceComparer;
		/// <summary>
		/// Pending timed sends, possibly from several batches. Entries are marked in the first pass
		/// of Update and removed in a second pass.
		/// </summary>
		private readonly List<DeferredSendInfo> deferredSendInfos;

		public AI6Worker(AI6 ai, Player player, AI6MapState mapState)
		{
			this.ai = ai;
			this.player = player;
			this.mapState = mapState;
			attackStrategy = false;

			// Point indexes are used directly as indexes into freeUnits, so the array is sized by
			// the point count.
			int pointsCount = Battle.current.gameplay.points.Count;
			freeUnits = new int[pointsCount];
			gcCache = new GCCache(pointsCount);
			sendInfoDistanceComparer = new InternalComparer<AttackDefendSendInfo>((x, y) => AI6Shared.FloatSign(y.distance - x.distance));
			deferredSendInfos = new List<DeferredSendInfo>(pointsCount*pointsCount);
		}

		public void Update(float elapsed)
		{
			// First pass: count down each live entry and resolve the ones whose time has run out.
			// Nothing is removed here, so indexes stay stable while whole batches are marked.
			for (int i = 0; i < deferredSendInfos.Count; i++)
			{
				DeferredSendInfo deferredSendInfo = deferredSendInfos[i];
				if (deferredSendInfo.markedForDestroy)
					continue;

				deferredSendInfo.timeBeforeSend -= elapsed;
				if (deferredSendInfo.timeBeforeSend <= 0.0f)
				{
					int sourceUnits = (int)deferredSendInfo.sourcePoint.GetValue();
					// The send goes ahead only if the source point is still ours and still holds
					// the scheduled number of units.
					bool canSend = sourceUnits >= deferredSendInfo.units && deferredSendInfo.sourcePoint.GetOwner() == player;
					if (!canSend)
					{
						// One failed member cancels every entry with the same batchId, so a
						// coordinated attack is never sent in part. Members that already fired
						// earlier in this loop are already marked.
						for (int j = 0; j < deferredSendInfos.Count; j++)
						{
							DeferredSendInfo otherDeferredSendInfo = deferredSendInfos[j];
							if (otherDeferredSendInfo.batchId == deferredSendInfo.batchId)
							{
								otherDeferredSendInfo.markedForDestroy = true;
							}
						}
					}
					else
					{
						AI6Shared.InvokeSend(deferredSendInfo.sourcePoint, deferredSendInfo.targetPoint, deferredSendInfo.units);
					}
					// Both fired and cancelled entries are marked, so each entry acts at most
					// once.
					deferredSendInfo.markedForDestroy = true;
				}
			}

			// Second pass. The index does not advance after a removal, so whatever entry now sits
			// in that slot is checked as well.
			int index = 0;
			while (index < deferredSendInfos.Count)
			{
				DeferredSendInfo deferredSendInfo = deferredSendInfos[index];
				if (deferredSendInfo.markedForDestroy)
				{
					AI6Shared.RemoveAtFast(deferredSendInfos, index);
					// Undoes the reservation made when the send was scheduled. This happens for
					// fired and cancelled entries alike.
					mapState.AdjustReservedUnits(deferredSendInfo.sourcePoint, -deferredSendInfo.units);
					gcCache.ReleaseDeferredSendInfo(deferredSendInfo);
				}
				else
				{
					index++;
				}
			}
		}

		/// <summary>
		/// Returns true when sends or an upgrade were issued. The attack pass returns after the
		/// first rank that succeeds, so at most one rank is acted on per call.
		/// </summary>
		public bool Action(AI6Ranker ranker)
		{
			List<AI6Ranker.Rank> attackAndUpgradeRanks = ranker.GetAttackRanks();
			// Must run before any Try method, because those read freeUnits. The total is used only
			// by the relocation pass.
			int totalFreeUnits = CalculateFreeUnits(attackAndUpgradeRanks, ranker);

			attackStrategy = !attackStrategy;
			if (attackStrategy)
			{
				for (int i = 0; i < attackAndUpgradeRanks.Count; i++)
				{
					AI6Ranker.Rank rank = attackAndUpgradeRanks[i];
					// Ranks with no positive need are skipped.
					if (rank.need <= 0)
						continue;

					bool result = false;
					switch (rank.type)
					{
						case AI6Ranker.RankType.Attack:
						case AI6Ranker.RankType.Defense:
							result = TryAttackOrDefend(rank);
							break;
						case AI6Ranker.RankType.Upgrade:
							result = TryUpgrade(rank);
							break;
					}
					if (result)
						return true;
				}
			}
			else
			{
				// The relocation pass takes its candidates from the defense ranks.
				List<AI6Ranker.Rank> relocationRanks = ranker.GetDefenseRanks();
				if (TryRelocation(relocationRanks, totalFreeUnits))
					return true;
			}

			return false;
		}

		private bool TryAttackOrDefend(AI6Ranker.Rank rank)
		{
			// Candidate sources are the points with positive free units, other than the target
			// itself, that have an unlocked route to the target.
			List<AttackDefendRank> attackDefendRanks = gcCache.PrepareAttackDefendRanks();
			for (int i = 0; i < freeUnits.Length; i++)
			{
				int free = freeUnits[i];
				PointInfo sourcePoint = Battle.current.gameplay.points[i];
				if (sourcePoint == rank.point || free <= 0 || !IsRouteAvailable(sourcePoint, rank.point))
					continue;

				float distance = AI6Shared.GetDistanceBetweenPoints(sourcePoint, rank.point);
				AI6MapState.PointState pointState = mapState.GetPointState(sourcePoint);

				float units = pointState.availableUnits;
				float r = 0.0f;
				// Defense prefers sources that are far from the enemy and close to the target.
				// Attack prefers many available units per unit of distance.
				if (rank.type == AI6Ranker.RankType.Defense)
				{
					float avgDistanceToEnemyPoints = AI6Shared.GetAvgDistanceToEnemyPoints(sourcePoint, player);
					r = avgDistanceToEnemyPoints/distance;
				}
				else
				{
					r = units/distance;
				}
				attackDefendRanks.Add(new AttackDefendRank(sourcePoint, r, free));
			}
			// AttackDefendRank sorts by descending r, so the best source comes first.
			attackDefendRanks.Sort();

			Player targetPointOwner = rank.point.GetOwner();
			float moraleForTargetPlayer = AI6Shared.GetMoralePointsForPlayerMoraleLevel(targetPointOwner, 1);
			float defenseForMorale = rank.point.baseModule.GetFullDefenseCoefficientForMorale(moraleForTargetPlayer);
			// Scales the tower damage term in the sizing loop below. It is the target owner's
			// defense coefficient at morale level 1 divided by our damage coefficient.
			float defenseFactor = defenseForMorale/player.GetDamageCoefficient();

			List<AttackDefendSendInfo> sendInfos = gcCache.PrepareAttackDefendSendInfos();
			int unitsDeficit = rank.need;
			for (int i = 0; i < attackDefendRanks.Count; i++)
			{
				// Group size starts at the deficit clamped to [0, free] and grows by one until the
				// units left after scaled tower damage cover the deficit, or all free units are
				// used. Example: deficit 10, free 20, damage 3, factor 1: 10 gives 7, and it stops
				// at 13.
				int need = unitsDeficit;
				int free = attackDefendRanks[i].free;
				int units = Mathf.Clamp(need, 0, free);
				int need2power = 0;
				while (true)
				{
					need2power = ai.GetTowersDamageOnRoute(attackDefendRanks[i].sourcePoint, rank.point, units, player);
					if (units >= free)
						break;
					if (units-need2power*defenseFactor >= unitsDeficit)
						break;

					units++;
				}

				// A source is used only if route damage is at most two thirds of the group,
				// computed in integers (13 units allow damage 8), or, for a Tower target, if
				// damage is strictly less than the group.
				bool canUse = need2power <= units*2/3 || (rank.point.baseModule.type == PointInfo.Type.Tower && need2power < units);
				if (canUse)
				{
					canUse = CanSendUnitsForAttackOrDefense(rank, attackDefendRanks[i].sourcePoint, units);
				}

				if (canUse)
				{
					float distance = AI6Shared.GetDistanceBetweenPoints(rank.point, attackDefendRanks[i].sourcePoint);
					sendInfos.Add(new AttackDefendSendInfo(attackDefendRanks[i].sourcePoint, units, distance));
					// The deficit drops by the units expected to arrive, using the unscaled tower
					// damage.
					unitsDeficit -= (units - need2power);
				}
				if (unitsDeficit <= 0)
					break;
			}

			// Collected sources are dropped unless ShouldAttackOrDefend accepts the remaining
			// deficit, so a partial plan is only sent when that rule allows it.
			bool needAttackOrDefend = sendInfos.Count > 0 && ShouldAttackOrDefend(rank, unitsDeficit, sendInfos);
			if (needAttackOrDefend)
			{
				AI6ComplexityInfo difficulty = ai.GetDifficulty();
				if (rank.type == AI6Ranker.RankType.Attack && difficulty.shared.structuredAttacks)
				{
					sendInfos.Sort(sendInfoDistanceComparer);
					int batchId = (int) Battle.current.GetTick();
					// The batch id is the battle tick shifted left 8 bits, ORed with the low 8
					// bits of the target index. All entries of this attack share it, so Update can
					// cancel them together.
					int finalBatchId = (batchId << 8) | (rank.point.index & 0xFF);

					AttackDefendSendInfo furthestSendInfo = sendInfos[0];
					float maxDistance = furthestSendInfo.distance;
					float unitsSpeed = player.unitsSpeed;
					for (int i = 0; i < sendInfos.Count; i++)
					{
						// Nearer sources wait so every group arrives together. Example:
						// maxDistance 30, source at 10, speed 5 gives a 4 s delay. The farthest
						// source gets 0 and fires on the next Update.
						float timeBeforeSend = (maxDistance - sendInfos[i].distance)/unitsSpeed;
						DeferredSendInfo deferredSendInfo = gcCache.AllocateDeferredSendInfo(finalBatchId, sendInfos[i].sourcePoint, rank.point,
							sendInfos[i].units, timeBeforeSend);
						// Reserved until Update removes the entry, so the map state does not offer
						// these units again in the meantime.
						mapState.AdjustReservedUnits(deferredSendInfo.sourcePoint, deferredSendInfo.units);
						deferredSendInfos.Add(deferredSendInfo);
					}
				}
				else
				{
					// Immediate sends, in best-source order. A limit of zero or less means no cap.
					int limit = (rank.type == AI6Ranker.RankType.Attack) ? difficulty.shared.attackLimitPerUpdate : difficulty.shared.defenseLimitPerUpdate;
					int sent = 0;
					for (int i = 0; i < sendInfos.Count; i++)
					{
						AttackDefendSendInfo sendInfo = sendInfos[i];
						AI6Shared.InvokeSend(sendInfo.sourcePoint, rank.point, sendInfos[i].units);
						sent++;
						if (limit > 0)
						{
							if (sent >= limit)
								break;
						}
					}
				}
				// Returns true even when the sends are only scheduled.
				return true;
			}
			return false;
		}

		protected bool IsRouteAvailable(PointInfo sourcePoint, PointInfo targetPoint)
		{
			bool reverted;
			// The direction flag is ignored; any unlocked route in either orientation counts.
			Route route = Battle.current.routes.FindUnlocked(sourcePoint, targetPoint, out reverted);
			return route != null;
		}

		protected virtual bool CanSendUnitsForAttackOrDefense(AI6Ranker.Rank rank, PointInfo sourcePoint, int units)
		{
			// Hook for subclasses to veto a single source; the base class accepts every source.
			return true;
		}

		protected virtual bool ShouldAttackOrDefend(AI6Ranker.Rank rank, int unitsDeficit, List<AttackDefendSendInfo> sendInfos)
		{
			// Proceeds when the deficit is fully covered. Defense also proceeds when it is fewer
			// than 5 units short.
			bool result = unitsDeficit <= 0 || (rank.type == AI6Ranker.RankType.Defense && unitsDeficit < 5);
			return result;
		}

		private bool TryRelocation(List<AI6Ranker.Rank> ranks, int totalFreeUnits)
		{
			int ownPointsCount = mapState.GetOwnPointsCount();
			// Needs at least one rank and at least 3 owned points.
			if (ranks.Count == 0 || ownPointsCount < 3)
				return false;

			int targetRankIndex = 0;
			// Only ranks 0 to numAtRiskPoints can be targets, which is the owned count minus 3,
			// clamped to 0..4. With 5 owned points, ranks 0 to 2 are considered. The largest need
			// that totalFreeUnits can cover wins; otherwise rank 0 is the target.
			int numAtRiskPoints = Mathf.Clamp(ownPointsCount - 3, 0, 4);
			for (int i = 0; i <= numAtRiskPoints; i++)
			{
				if (ranks[i].need > ranks[targetRankIndex].need && ranks[i].need <= totalFreeUnits)
				{
					targetRankIndex = i;
				}
			}

			AI6ComplexityInfo difficulty = ai.GetDifficulty();
			int minGroupSize = difficulty.GetMinGroupSize();
			// Moves at least one minimum group, even when the need is smaller.
			int unitsToRelocate = Mathf.Max(ranks[targetRankIndex].need, minGroupSize);

			PointInfo targetPoint = ranks[targetRankIndex].point;

			int limit = difficulty.shared.defenseLimitPerUpdate;
			int relocationsCount = 0;

			// Sources come from the end of the list, stopping at index numAtRiskPoints + 2. This
			// leaves a gap of one rank after the target candidates. Example: with numAtRiskPoints
			// 2, sources are Count-1 down to 4.
			for (int i = ranks.Count - 1; i >= numAtRiskPoints + 2; i--)
			{
				if (unitsToRelocate <= 0)
					break;

				PointInfo sourcePoint = ranks[i].point;
				int sourceUnits = freeUnits[sourcePoint.index];
				if (sourceUnits >= minGroupSize && IsRouteAvailable(sourcePoint, targetPoint))
				{
					int actualUnitsToRelocate = Mathf.Min(sourceUnits, unitsToRelocate);
					int towersDamage = ai.GetTowersDamageOnRoute(sourcePoint, targetPoint, actualUnitsToRelocate, player);
					// Tower damage must stay below a fifth of the group, in integers. A group of
					// 12 needs damage of 1 or less.
					if (towersDamage < actualUnitsToRelocate/5)
					{
						AI6Shared.InvokeSend(sourcePoint, targetPoint, actualUnitsToRelocate);
						unitsToRelocate -= actualUnitsToRelocate;
						relocationsCount++;
						if (limit > 0)
						{
							if (relocationsCount >= limit)
								break;
						}
					}
				}
			}

			return relocationsCount > 0;
		}

		private bool TryUpgrade(AI6Ranker.Rank rank)
		{
			int unitsForUpgrade = freeUnits[rank.point.index];
			// Only the point's own free units count toward the upgrade cost, and a point that is
			// already upgrading is skipped.
			bool canUpgrade = !rank.point.baseModule.IsUpgrading() && unitsForUpgrade >= rank.need;
			if (canUpgrade)
			{
				AI6Shared.InvokeUpgrade(rank.point);
				return true;
			}

			return false;
		}

		protected virtual int CalculateFreeUnits(List<AI6Ranker.Rank> ranks, AI6Ranker ranker)
		{
			// Three passes. Defense reserves, then counter-attack reserves, then conversion into
			// free counts. Reserves are stored as negative values in between.
			Array.Clear(freeUnits, 0, freeUnits.Length);

			int totalFreeUnits = 0;
			for (int i = 0; i < ranks.Count; i++)
			{
				AI6Ranker.Rank rank = ranks[i];
				if (rank.type != AI6Ranker.RankType.Defense || rank.point.GetOwner() != player)
					continue;

				AI6MapState.PointState pointState = mapState.GetPointState(rank.point);
				int defenderUnitsOnTheWay = pointState.defenderUnitsOnTheWay;
				// Units already on the way to defend this point are added to its need.
				int need = rank.need + defenderUnitsOnTheWay;

				int availableUnits = (int) pointState.availableUnits;
				if (need >= 0)
				{
					// A point that still needs units keeps all of its units.
					freeUnits[rank.point.index] = -availableUnits;
				}
				else
				{
					// A point with surplus releases the surplus minus 5. Example: available 20,
					// need -8 reserves 17, which leaves 3 free.
					freeUnits[rank.point.index] = -(availableUnits - Mathf.Abs(need) + 5);
				}
			}

			List<PointInfo> points = Battle.current.gameplay.points;
			float counterAttackFactor = ai.GetDifficulty().shared.reserveUnitsForCounterAttackFactor;
			bool reserveForCounterAttack = counterAttackFactor > 0.0f;
			if (reserveForCounterAttack)
			{
				for (int i = 0; i < points.Count; i++)
				{
					PointInfo point = points[i];
					// Only owned points with no defense reserve set in the first pass get a
					// counter-attack reserve. Example: counterAttack 10 with factor 0.5 reserves
					// 5.
					if (point.GetOwner() == player && freeUnits[i] == 0)
					{
						float counterAttack = ranker.GetPossibleCounterAttack(player, point);
						int counterAttackReserve = Mathf.CeilToInt(counterAttack * counterAttackFactor);
						freeUnits[i] = -counterAttackReserve;
					}
				}
			}

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo pointInfo = points[i];
				if (pointInfo.GetOwner() == player)
				{
					AI6MapState.PointState pointState = mapState.GetPointState(pointInfo);
					int availableUnits = (int) pointState.availableUnits;
					// A positive need is subtracted from the available units, floored at 0. A zero
					// or negative stored value leaves all available units free.
					int need = -freeUnits[pointInfo.index];
					if (need > 0)
					{
						availableUnits = Mathf.Max(availableUnits - need, 0);
					}
					freeUnits[pointInfo.index] = availableUnits;
					totalFreeUnits += availableUnits;
				}
			}

			return totalFreeUnits;
		}

		/// <summary>
		/// Reuses the working lists and pools DeferredSendInfo objects across calls. Each Prepare
		/// method clears and returns the same list, so a caller must not keep it across calls.
		/// </summary>
		private class GCCache
		{
			private readonly List<AttackDefendRank> attackDefendRanks;
			private readonly List<AttackDefendSendInfo> sendInfos;
			private readonly List<DeferredSendInfo> freeDeferredSendInfos;

			public GCCache(int pointsCount)
			{
				attackDefendRanks = new List<AttackDefendRank>(pointsCount);
				sendInfos = new List<AttackDefendSendInfo>(pointsCount);
				// The pool is pre-filled to points squared, and AllocateDeferredSendInfo adds a
				// new instance when it runs out.
				freeDeferredSendInfos = new List<AI6Worker.DeferredSendInfo>(pointsCount*pointsCount);
				for (int i = 0; i < freeDeferredSendInfos.Capacity; i++)
				{
					freeDeferredSendInfos.Add(new DeferredSendInfo());
				}
			}

			public List<AttackDefendRank> PrepareAttackDefendRanks()
			{
				attackDefendRanks.Clear();
				return attackDefendRanks;
			}

			public List<AttackDefendSendInfo> PrepareAttackDefendSendInfos()
			{
				sendInfos.Clear();
				return sendInfos;
			}

			public DeferredSendInfo AllocateDeferredSendInfo(int batchId, PointInfo sourcePoint, PointInfo targetPoint, int units, float timeBeforeSend)
			{
				if (freeDeferredSendInfos.Count == 0)
				{
					freeDeferredSendInfos.Add(new DeferredSendInfo());
				}
				DeferredSendInfo info = freeDeferredSendInfos[0];
				info.Setup(batchId, sourcePoint, targetPoint, units, timeBeforeSend);
				AI6Shared.RemoveAtFast(freeDeferredSendInfos, 0);
				return info;
			}

			public void ReleaseDeferredSendInfo(DeferredSendInfo deferredSendInfo)
			{
				freeDeferredSendInfos.Add(deferredSendInfo);
			}
		}

		private struct AttackDefendRank : IComparable<AttackDefendRank>
		{
			public readonly PointInfo sourcePoint;
			public readonly float r;
			public readonly int free;

			public AttackDefendRank(PointInfo sourcePoint, float r, int free)
			{
				this.sourcePoint = sourcePoint;
				this.r = r;
				this.free = free;
			}

			/// <summary>
			/// Sorts by r in descending order. Equal r values compare as 0.
			/// </summary>
			public int CompareTo(AttackDefendRank other)
			{
				float delta = other.r - r;
				if (delta < 0)
					return -1;
				if (delta > 0)
					return 1;
				return 0;
			}
		}

		protected struct AttackDefendSendInfo
		{
			public readonly PointInfo sourcePoint;
			public readonly int units;
			public readonly float distance;

			public AttackDefendSendInfo(PointInfo sourcePoint, int units, float distance)
			{
				this.sourcePoint = sourcePoint;
				this.units = units;
				this.distance = distance;
			}
		}

		public class DeferredSendInfo
		{
			public int batchId;
			public PointInfo sourcePoint;
			public PointInfo targetPoint;
			public int units;
			public float timeBeforeSend;
			public bool markedForDestroy;

			/// <summary>
			/// Also clears markedForDestroy, so pooled instances can be reused after release.
			/// </summary>
			public void Setup(int batchId, PointInfo sourcePoint, PointInfo targetPoint, int units, float timeBeforeSend)
			{
				this.batchId = batchId;
				this.sourcePoint = sourcePoint;
				this.targetPoint = targetPoint;
				this.units = units;
				this.timeBeforeSend = timeBeforeSend;
				this.markedForDestroy = false;
			}
		}
	}
}
