/*
 * Boss that, on each simulation tick, picks a random unit inside the toad zone, shoots a tongue at
 * it and kills it at the midpoint of the attack. It grows with each kill and, after a configured
 * number of kills, explodes and knocks upgraded building points back to their level 1 building.
 * All changing state sits in ToadValue, which the accessor properties read and write, so copying
 * that object captures the boss state; only the cached Unit and the visualizer live outside it.
 * The attack, tongue and explosion paths call the visualizer without a null check, so
 * SetToadVisualizer must have supplied one first.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Environment
{
	public class Toad : BossBase
	{
		public enum AttackState
		{
			Attacking,
			PostAttack
		}

		public class ToadValue : BossValueBase
		{
			public float idleTimer;

			public int unitsCount;

			public float attackTimer;

			/// <summary>
			/// Unique id of the current target, or -1 when there is none; the target property keeps
			/// it in step with the cached Unit.
			/// </summary>
			public int targetId;

			public Vector2 lastTargetPosition;

			public float currentTongueVelocity;

			public AttackState attackState;

			public float tongueDuration;

			public float explodeTimer;

			public float explodeDelayTimer;

			/// <summary>
			/// Scratch list of candidate ids for FindTarget, cleared before and after each search.
			/// </summary>
			public List<int> targets = new List<int>(maxTargets);

			public override BossValueBase CreateInstance()
			{
				return new ToadValue();
			}

			/// <summary>
			/// Copies every field; targets gets a new list so the copy and the source do not share
			/// one list instance.
			/// </summary>
			public override void CopyFrom(BossValueBase value)
			{
				base.CopyFrom(value);
				ToadValue toadValue = value as ToadValue;
				idleTimer             = toadValue.idleTimer;
				unitsCount            = toadValue.unitsCount;
				attackTimer           = toadValue.attackTimer;
				targetId              = toadValue.targetId;
				lastTargetPosition    = toadValue.lastTargetPosition;
				currentTongueVelocity = toadValue.currentTongueVelocity;
				attackState           = toadValue.attackState;
				tongueDuration        = toadValue.tongueDuration;
				explodeTimer          = toadValue.explodeTimer;
				explodeDelayTimer     = toadValue.explodeDelayTimer;
				targets               = new List<int>(toadValue.targets);
			}
		}

		private readonly Database.Map.MapEnvironmentModule.Toad toadConfig;

		private ToadVisualizer toadVisualizer;

		private Unit _target;

		/// <summary>
		/// Caps how many candidates FindTarget gathers; once reached, the search stops and picks
		/// among those found.
		/// </summary>
		private const int maxTargets = 100;

		public ToadValue toadValues => values as ToadValue;

		private float idleTimer
		{
			get => toadValues.idleTimer;
			set => toadValues.idleTimer = value;
		}

		private int unitsCount
		{
			get => toadValues.unitsCount;
			set => toadValues.unitsCount = value;
		}

		private float attackTimer
		{
			get => toadValues.attackTimer;
			set => toadValues.attackTimer = value;
		}

		/// <summary>
		/// Reuses the cached Unit only while its uniqueId matches targetId, so after a state copy
		/// changes the id the unit is looked up again; a unit that can't be found resets the id to
		/// -1.
		/// </summary>
		private Unit target
		{
			get
			{
				var targetId = toadValues.targetId;
				if (_target != null && _target.uniqueId == targetId) return _target;
				if (targetId == -1) return null;
				_target = Battle.current.units.GetUnitById(targetId);
				if (_target == null) toadValues.targetId = -1;
				return _target;
			}
			set
			{
				_target                    = value;
				toadValues.targetId = value?.uniqueId ?? -1;
			}
		}

		private Vector2 lastTargetPosition
		{
			get => toadValues.lastTargetPosition;
			set => toadValues.lastTargetPosition = value;
		}

		private float currentTongueVelocity
		{
			get => toadValues.currentTongueVelocity;
			set => toadValues.currentTongueVelocity = value;
		}

		private AttackState attackState
		{
			get => toadValues.attackState;
			set => toadValues.attackState = value;
		}

		private float tongueDuration
		{
			get => toadValues.tongueDuration;
			set => toadValues.tongueDuration = value;
		}

		private float explodeTimer
		{
			get => toadValues.explodeTimer;
			set => toadValues.explodeTimer = value;
		}

		private float explodeDelayTimer
		{
			get => toadValues.explodeDelayTimer;
			set => toadValues.explodeDelayTimer = value;
		}

		/// <summary>
		/// True during both the delay before the downgrade and the explosion after it; UpdateAttack
		/// picks no new target meanwhile.
		/// </summary>
		private bool isExploding => explodeTimer > 0f || explodeDelayTimer > 0f;

		private List<int> targets => toadValues.targets;

		public Toad(Module module, UI.Gameplay.Gameplay.GameplayComponent root, Database.Map.MapEnvironmentModule.Toad toad) : base(module, root)
		{
			toadConfig = toad;
			values     = new ToadValue();
		}

		/// <summary>
		/// UpdateTongue runs after UpdateAttack so the tongue is drawn from the attack state and
		/// timer set on this tick.
		/// </summary>
		public override void AdvanceTick(float deltaTime)
		{
			base.AdvanceTick(deltaTime);
			UpdateIdle(deltaTime);
			UpdateAttack(deltaTime);
			UpdateTongue();
			UpudateExplosion(deltaTime);
		}

		public ToadVisualizer GetToadVisualizer()
		{
			return toadVisualizer;
		}

		/// <summary>
		/// A null visualizer is only stored; otherwise its scale is set from the current kill
		/// count, it is initialised, an idle animation starts and the idle timer restarts.
		/// </summary>
		public void SetToadVisualizer(ToadVisualizer toadVisualizer)
		{
			this.toadVisualizer = toadVisualizer;
			if (this.toadVisualizer == null) return;
			UpdateUnits();
			this.toadVisualizer.Init(this);
			this.toadVisualizer.ChangeIdle();
			ResetIdleTimer();
		}

		private void ResetIdleTimer()
		{
			idleTimer = toadConfig.idleSwitchPeriod;
		}

		private void UpdateTongue()
		{
			if (attackState != AttackState.Attacking) return;
			if (target != null)
				lastTargetPosition = target.position;

			// attackPart is the time from the attack midpoint, clamped to half the tongue time, so
			// progress rises from 0 to 1 as the tongue extends before the midpoint and falls back
			// after it. Example: attackDuration 2, tongueDuration 0.5 and attackTimer 1.1 give
			// attackPart 0.1 and progress 0.6; attackTimer 1.5 clamps to 0.25 and gives 0.
			var attackPart = Mathf.Abs(toadConfig.attackDuration / 2f - attackTimer);
			var totalTongueDuration = tongueDuration / 2f;
			attackPart = Mathf.Min(attackPart, totalTongueDuration);
			var progress = 1f - attackPart / totalTongueDuration;
			toadVisualizer.SetTongueProgress(lastTargetPosition, progress);
		}

		private void UpdateAttack(float deltaTime)
		{
			// A non-negative timer means an attack or post-attack phase is running; the block
			// returns, so no new target is chosen on the same tick.
			if (attackTimer >= 0f)
			{
				attackTimer -= deltaTime;

				// The kill happens once, when the timer first reaches the midpoint, because target
				// is cleared right after it.
				if (target != null && attackTimer <= toadConfig.attackDuration / 2f)
				{
					unitsCount += 1;
					target.Kill(
						PlayerStatistic.Key.UnitsKilledByBoss,
						true,
						false,
						false,
						UnitSoulDrawer.EffectType.None);
					target = null;
					// The counter is reset before Explode, so the next UpdateUnits call shrinks
					// the toad back to minScale.
					if (unitsCount >= toadConfig.maxUnits)
					{
						unitsCount = 0;
						Explode();
					}
				}

				// The scale is refreshed when a phase ends, not at the moment of the kill.
				if (attackTimer <= 0f)
				{
					UpdateUnits();
				}

				return;
			}

			// The first negative tick after an attack switches to PostAttack and pulls the tongue
			// in; attackState stays PostAttack, so the next negative tick falls through to the
			// search.
			if (attackState == AttackState.Attacking && toadConfig.postAttackDuration > 0f)
			{
				attackTimer = toadConfig.postAttackDuration;
				attackState = AttackState.PostAttack;
				toadVisualizer.SetTongueProgress(lastTargetPosition, 0f);
				return;
			}

			if (isExploding) return;

			target = FindTarget();

			if (target == null) return;
			target.boss = this;

			attackState = AttackState.Attacking;
			attackTimer = toadConfig.attackDuration;
			toadVisualizer.ShowAttack();

			// The tongue speed is what is needed to reach the unit by the midpoint, but never
			// below the visualizer's tongueVelocity. Example: distance 100 and attackDuration 2
			// give 100, raised to 500, so tongueDuration is 0.2.
			var distance = (toadVisualizer.transform.position.XY() - target.position).magnitude;
			currentTongueVelocity = distance / (toadConfig.attackDuration / 2f);
			currentTongueVelocity = Mathf.Max(currentTongueVelocity, toadVisualizer.tongueVelocity);
			tongueDuration        = distance / currentTongueVelocity;
		}

		/// <summary>
		/// Walks every unit of every group in linked-list order, taking next before the checks, and
		/// keeps units in the Toad zone that are not targeted and whose timeToPoint is at least
		/// half the attack time.
		/// </summary>
		[CanBeNull]
		private Unit FindTarget()
		{
			targets.Clear();
			var halfAttackTime = toadConfig.attackDuration / 2f;

			var groupFirst = Battle.current.units.groups;
			for (var unitGroup = groupFirst.first; unitGroup != null; unitGroup = unitGroup.next)
			{
				var unit = unitGroup.units.first;
				while (unit != null)
				{
					var unitCurrent = unit;
					unit = unit.next;
					if ((unitCurrent.zone & ZoneType.Toad) == 0) continue;
					if (unitCurrent.targeted || unitCurrent.timeToPoint < halfAttackTime) continue;

					targets.Add(unitCurrent.uniqueId);
					if (targets.Count >= maxTargets)
						return GetAndClearRandomUnitFromTargets();
				}
			}

			return GetAndClearRandomUnitFromTargets();
		}

		/// <summary>
		/// Picks one stored id through Random.GetInt(0, count), empties the list and resolves the
		/// id to a Unit; an empty list returns null.
		/// </summary>
		[CanBeNull]
		private Unit GetAndClearRandomUnitFromTargets()
		{
			var count = targets.Count;
			if (count == 0) return null;
			var index = targets[Random.GetInt(0, count)];
			targets.Clear();
			return Battle.current.units.GetUnitById(index);
		}

		/// <summary>
		/// When the timer goes negative it restarts at idleSwitchPeriod and the visualizer gets
		/// another idle animation.
		/// </summary>
		private void UpdateIdle(float deltaTime)
		{
			if (toadVisualizer == null) return;

			idleTimer -= deltaTime;
			if (idleTimer >= 0f) return;
			ResetIdleTimer();
			if (toadVisualizer == null) return;
			toadVisualizer.ChangeIdle();
		}

		/// <summary>
		/// Maps kills to a growth progress, e.g. 3 kills with maxUnits 10 give 0.3; a non-positive
		/// maxUnits is skipped so it is never a divisor.
		/// </summary>
		private void UpdateUnits()
		{
			if (toadConfig.maxUnits <= 0) return;
			if (toadVisualizer == null) return;
			var progress = unitsCount / (float) toadConfig.maxUnits;
			toadVisualizer.SetScaleProgress(progress, toadConfig.postAttackDuration + toadConfig.attackDuration);
		}

		/// <summary>
		/// If the midpoint has passed, the timer is mirrored around it, e.g. attackDuration 2 and
		/// timer 0.4 become 1.6. The tongue then extends toward the last position again and passes
		/// the midpoint with no kill, since the target is now null.
		/// </summary>
		public void DiscardTarget(Unit unit)
		{
			target = null;
			var halfAttackTime = toadConfig.attackDuration / 2f;
			if (attackTimer < halfAttackTime)
			{
				attackTimer = toadConfig.attackDuration - attackTimer;
			}
		}

		/// <summary>
		/// With a non-positive explodeDelay the downgrade happens at once; otherwise
		/// UpudateExplosion performs it when the delay runs out.
		/// </summary>
		private void Explode()
		{
			explodeDelayTimer = toadConfig.explodeDelay;
			explodeTimer = toadConfig.explosionDuration;
			if (explodeDelayTimer <= 0f)
				Downgrade();
			toadVisualizer.Explode();
		}

		/// <summary>
		/// For each point above level 1 whose owner has a level 1 building info of the same type,
		/// stops any running upgrade and swaps in that building.
		/// </summary>
		private void Downgrade()
		{
			var points = Battle.current.gameplay.points;
			for (var i = 0; i < points.Count; i++)
			{
				var point = points[i];
				if (point.baseModule.level == 1) continue;
				var smallBuilding = point.GetOwner().GetBuildingInfo(point.baseModule.type, 1);
				if (smallBuilding == null) continue;
				point.baseModule.StopUpgrade(true);
				point.baseModule.SetBuildingInfo(smallBuilding, false);
			}
		}

		private void UpudateExplosion(float deltaTime)
		{
			if (!isExploding) return;
			if (explodeDelayTimer > 0f)
			{
				explodeDelayTimer -= deltaTime;
				if (explodeDelayTimer <= 0f)
				{
					// explodeDelayTimer is now zero or negative, so adding it leaves only the part
					// of the tick after the delay for explodeTimer. Example: delay 0.05 and
					// deltaTime 0.1 leave 0.05.
					deltaTime += explodeDelayTimer;
					Downgrade();
				}
				else
					return;
			}

			explodeTimer -= deltaTime;
		}
	}
}
