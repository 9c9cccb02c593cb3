/*
 * Runs the graveyard point's soul collection and release. RegisterSpaceAreaSoul and
 * RegisterBuildingSoul spawn souls tied to this point and refuse neutral players. OnSoulCame
 * starts the countdown once the point's value nears graveyardLimit and no group sent from this
 * point is still active. AdvanceTick shows fill progress and a blink while the countdown runs,
 * then calls MoveUnits when it expires. MoveUnits sends units to randomly picked non-neutral
 * points reachable by unlocked routes. The timer lives in the battle's per-point state, and
 * LateInit must run before AdvanceTick so that parameters is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Managers;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules
{
	public class GraveyardModule : PointInfo.Module
	{
		/// <summary>
		/// Stays null until LateInit, and AdvanceTick does nothing while it is null.
		/// </summary>
		private MapEnvironmentModule.Graveyard.Mode parameters;

		public GraveyardModule(PointInfo pointInfo) : base(pointInfo)
		{
		}

		/// <summary>
		/// Read from the current battle state by point index on every access, so the timer is part
		/// of the battle state rather than a field on the module.
		/// </summary>
		public GraveyardModule.Values values
		{
			get
			{
				return Battle.current.currentState.points.Get(this.pointInfo.index).graveyardValues;
			}
		}

		public float readyTimer
		{
			get
			{
				return this.values.readyTimer;
			}
			set
			{
				this.values.readyTimer = value;
			}
		}

		public void Init(Database.Map.MapPointsModule.PointInfo info)
		{
		}

		public override void LateInit()
		{
			MapEnvironmentModule.Graveyard graveyard = Battle.current.environment.mapEnvironment.graveyard;
			// An active campaign selects the local-game settings; otherwise the network-game
			// settings are used.
			this.parameters = CampaignManager.IsActive() ? graveyard.localGame : graveyard.networkGame;
			base.LateInit();
		}

		/// <summary>
		/// Returns false without spawning when the dead unit's owner is neutral.
		/// </summary>
		public bool RegisterSpaceAreaSoul(Vector2 position, Player unitOwner, Vector2 direction, BRINOLIO.Gameplay.Scene.UnitSoulDrawer.EffectType effectType = BRINOLIO.Gameplay.Scene.UnitSoulDrawer.EffectType.None)
		{
			Player neutral = Battle.current.players.neutral;
			if (unitOwner == neutral)
			{
				return false;
			}
			Battle.current.units.SpawnSoul(unitOwner, position, this.pointInfo, default(Vector2), null, effectType);
			return true;
		}

		/// <summary>
		/// Both the attacker and the owner must be non-neutral for a soul to spawn.
		/// </summary>
		public bool RegisterBuildingSoul(Vector2 position, Player attacker, Player unitOwner)
		{
			Player neutral = Battle.current.players.neutral;
			if (attacker == neutral || unitOwner == neutral)
			{
				return false;
			}
			Battle.current.units.SpawnSoul(unitOwner, position, this.pointInfo, default(Vector2), null, BRINOLIO.Gameplay.Scene.UnitSoulDrawer.EffectType.None);
			return true;
		}

		/// <summary>
		/// Non-graveyard points always return true, and a running countdown returns false. Below
		/// graveyardLimit - 1 it returns true without arming the timer. For example, with limit 10,
		/// value 8 returns true and value 9 arms the timer. At or above that value it returns false
		/// while any group sent from this point is alive, otherwise it arms the timer and returns
		/// true.
		/// </summary>
		public bool OnSoulCame()
		{
			if (this.pointInfo.baseModule.type != PointInfo.Type.Graveyard)
			{
				return true;
			}
			if (this.readyTimer > 0f)
			{
				return false;
			}
			if (this.pointInfo.baseModule.value < this.parameters.graveyardLimit - 1)
			{
				return true;
			}
			IntrusiveList<BRINOLIO.Gameplay.Modules.Units.UnitGroup> groups = Battle.current.units.groups;
			for (BRINOLIO.Gameplay.Modules.Units.UnitGroup group = groups.first; group != null; group = group.next)
			{
				if (group.fromPoint == this.pointInfo)
				{
					return false;
				}
			}
			this.readyTimer = this.parameters.awaitDuration;
			return true;
		}

		private void MoveUnits()
		{
			// maxPoints + 1 uses the same exclusive upper bound as the index draw below, so
			// maxPoints itself can be drawn.
			int count = Battle.current.random.GetInt(this.parameters.minPoints, this.parameters.maxPoints + 1);
			Player neutral = Battle.current.players.neutral;
			BRINOLIO.Gameplay.Modules.Routes.Module routes = Battle.current.routes;
			// Candidate targets are points with a non-neutral owner that this point can reach by
			// an unlocked route.
			List<PointInfo> targets = Battle.current.gameplay.points.Where((PointInfo x) =>
			{
				if (x.GetOwner() == neutral)
				{
					return false;
				}
				bool routeFlag;
				return routes.FindUnlocked(this.pointInfo, x, out routeFlag) != null;
			}).ToList();
			// Each chosen target is removed from the list, so no target is picked twice. The loop
			// stops after count picks or when no targets are left.
			for (int i = 0; i < count && targets.Count > 0; i++)
			{
				int index = Battle.current.random.GetInt(0, targets.Count);
				PointInfo target = targets[index];
				targets.RemoveAt(index);
				this.pointInfo.Go(target, 1f);
				if (targets.Count == 0)
				{
					break;
				}
			}
			AudioManager.Play(this.pointInfo.baseModule.buildingInfo.parameters.graveyardSFX);
		}

		public override void AdvanceTick(float deltaTime)
		{
			base.AdvanceTick(deltaTime);
			if (this.parameters == null)
			{
				return;
			}
			int limit = this.parameters.graveyardLimit;
			// A non-positive limit shows a full bar with no blink and skips the countdown
			// entirely.
			if (limit <= 0)
			{
				this.pointInfo.viewController.SetGraveProgress(1f, -1f);
				return;
			}
			float value = this.pointInfo.baseModule.value;
			// For example, value 6 with limit 10 gives a progress of 0.6.
			float progress = value / limit;
			float blink = -1f;
			if (this.readyTimer > 0f)
			{
				// PingPong with length awaitDuration / blinkCount makes blinkCount round trips
				// over the countdown. The clamp keeps the result in 0..1 when that length exceeds
				// 1.
				blink = Mathf.PingPong(this.readyTimer, this.parameters.awaitDuration / this.parameters.blinkCount);
				blink = Mathf.Clamp01(blink);
				this.readyTimer -= deltaTime;
				// MoveUnits runs only on the tick the timer crosses zero. Later ticks skip this
				// block because the timer is no longer positive.
				if (this.readyTimer <= 0f)
				{
					this.MoveUnits();
				}
			}
			this.pointInfo.viewController.SetGraveProgress(progress, blink);
		}

		public class Values : ValuesBase
		{
			public void CopyFrom(GraveyardModule.Values values)
			{
				this.readyTimer = values.readyTimer;
			}

			public float readyTimer;
		}
	}
}
