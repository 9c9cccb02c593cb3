/*
 * Sets up a charge skill. When the skill is used, each unit picked by the skill's filter is
 * charged with this info object, and the info then acts as the shooting logic for those units.
 * TryShoot first checks the shooter's own timer. It then asks FindTarget for a victim ahead of the
 * shooter's movement, within range and inside the cone, kills that victim, and restarts the timer
 * with a random charge time. If no target is found, only a short random wait is added. Create must
 * run before FindTarget, because it fills the cached cone cosine that the search compares against.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Extensions;
using Random = BRINOLIO.Gameplay.Modules.Random;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsCharge : SkillUnitsModificatorInfoBase
	{
		/// <summary>
		/// Cosine of half the shoot cone, filled in by Create. With the default 90 degrees it is
		/// cos 45°, about 0.707.
		/// </summary>
		private float halfAngleCos;

		public float shootDistance = 80f;

		public float shootAngle = 90f;

		public float minChargeTime = 0.8f;

		public float maxChargeTime = 1.2f;

		public float minWaitTime = 0.2f;

		public float maxWaitTime = 0.5f;

		public PlayersModule.PlayersFilter shootFilter = PlayersModule.PlayersFilter.EnemiesAndNeutral;

		public override ModificatorBase Create()
		{
			this.halfAngleCos = Mathf.Cos(Mathf.Deg2Rad * this.shootAngle / 2f);
			return new UnitsCharge.Modificator(this);
		}

		public bool TryShoot(Unit shooter)
		{
			// A positive timer means the shooter is still charging or waiting, so this call does
			// nothing.
			if (shooter.shootTimer > 0f)
			{
				return false;
			}
			Unit unit = this.FindTarget(shooter);
			if (unit == null)
			{
				// Adding rather than assigning keeps any overshoot below zero: a timer at -0.1
				// with a wait of 0.3 becomes 0.2.
				shooter.shootTimer += this.GetWaitTime();
				return false;
			}
			unit.Kill(PlayerStatistic.Key.UnitsDeadBySkills, false, false, false, UnitSoulDrawer.EffectType.None);
			shooter.shootTimer = this.GetChargeTime();
			return true;
		}

		public Unit FindTarget(Unit shooter)
		{
			Vector2 position = shooter.position;
			// Direction of travel since the last position. A squared length under 0.1 (about 0.32
			// units of movement) counts as standing still and finds no target.
			Vector2 heading = position - shooter.prevPosition;
			if (heading.sqrMagnitude < 0.1f)
			{
				return null;
			}
			heading.Normalize();
			Battle current = Battle.current;
			IntrusiveList<UnitGroup> groups = current.units.groups;
			PlayersModule players = current.players;
			Player owner = shooter.owner;
			// Range is compared squared to avoid square roots, so the default 80 becomes 6400.
			float sqrShootDistance = this.shootDistance;
			sqrShootDistance *= sqrShootDistance;
			for (UnitGroup unitGroup = groups.first; unitGroup != null; unitGroup = unitGroup.next)
			{
				Player owner2 = unitGroup.owner;
				if (players.CompareMyRelations(owner, owner2, this.shootFilter))
				{
					IntrusiveList<Unit> units = unitGroup.units;
					for (Unit unit = units.first; unit != null; unit = unit.next)
					{
						if (!unit.targeted)
						{
							Vector2 position2 = unit.position;
							Vector2 lhs = position2 - position;
							if (lhs.sqrMagnitude <= sqrShootDistance)
							{
								// The cheap unnormalised dot product drops targets behind the
								// shooter before the normalisation needed for the cone test.
								if (Vector2.Dot(heading, lhs) > 0f)
								{
									lhs.Normalize();
									float cosAngle = Vector2.Dot(heading, lhs);
									if (cosAngle >= this.halfAngleCos)
									{
										// The first unit in group and list order that passes every
										// test wins, not the nearest one.
										return unit;
									}
								}
							}
						}
					}
				}
			}
			return null;
		}

		public float GetChargeTime()
		{
			return Random.GetFloat(this.minChargeTime, this.maxChargeTime);
		}

		public float GetWaitTime()
		{
			return Random.GetFloat(this.minWaitTime, this.maxWaitTime);
		}

		public class Modificator : UnitsModificatorBase
		{
			private readonly UnitsCharge info;

			public Modificator(UnitsCharge info) : base(info)
			{
				this.info = info;
			}

			protected override bool Use()
			{
				bool used = base.Use();
				bool result;
				if (used)
				{
					this.ChargeUnits();
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}

			private void ChargeUnits()
			{
				List<IModifiable> objects = this.element.filter.GetObjects(this.skillElement, 0f);
				if (objects == null)
				{
					return;
				}
				for (int i = 0; i < objects.Count; i++)
				{
					Unit unit = objects[i] as Unit;
					if (!(unit == null))
					{
						unit.Charge(this.info);
					}
				}
			}
		}
	}
}
