/*
 * Produces units at a house point each tick. Production rate is the owner's increase rate times a
 * per-point coefficient, the battle multiplier and any plague modificator, spread over the
 * building's increaseTime. The amount is clipped to the neutral cap or the owner's unit cap.
 * CanIncreaseCount gates production: it stops when the point is disabled, invulnerable, upgrading
 * into a non-producing building, or at its production limit. Each whole unit crossed is reported
 * to a PointsDefector2 modificator. Per-point values live in the battle state, and producedUnits
 * is reset when the owner changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Extensions;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules
{
	public class HouseModule : PointInfo.Module
	{
		public HouseModule(PointInfo p) : base(p)
		{
		}

		public HouseModule.Values values
		{
			get
			{
				// Looked up in the current battle state by point index on every access.
				return Battle.current.currentState.points.Get(this.pointInfo.index).houseValues;
			}
		}

		public void Init(Database.Map.MapPointsModule.PointInfo info)
		{
		}

		public override void AdvanceTick(float deltaTime)
		{
			Battle battle = this.GetBattle();
			Player owner = this.GetOwner();
			BaseModule baseModule = this.pointInfo.baseModule;
			BRINOLIO.Database.BuildingInfo buildingInfo = baseModule.buildingInfo;
			if (buildingInfo.parameters.increaseTime > 0f && this.CanIncreaseCount())
			{
				PointsPlague.Modificator firstOrDefaultModificator = this.pointInfo.GetFirstOrDefaultModificator<PointsPlague.Modificator>(null);
				// A missing plague modificator leaves the rate unchanged, with a coefficient of 1.
				float plagueCoefficient = (firstOrDefaultModificator != null) ? firstOrDefaultModificator.info.productionSpeedCoefficient : 1f;
				float productionRate = owner.GetIncreaseRate() * this.values.productionSpeedCoefficient * battle.parameters.buildings.productionSpeedMultiplier;
				productionRate *= plagueCoefficient;
				// For example, deltaTime 0.1, increaseTime 2 and rate 1.5 give 0.075 units this
				// tick.
				float produced = deltaTime / buildingInfo.parameters.increaseTime * productionRate;
				if (owner == this.GetBattle().players.neutral)
				{
					// A negative maxValueNeutral means the neutral point has no cap. Otherwise the
					// remaining room is used, and it can be zero or negative, in which case the
					// produced > 0 check skips the tick.
					produced = (baseModule.values.maxValueNeutral < 0) ? produced : Mathf.Min(produced, baseModule.values.maxValueNeutral - baseModule.value);
				}
				else if ((float)owner.currentUnitsCount + produced > owner.GetUnitsMaxCount())
				{
					// Clipped to the room left under the owner's cap and never below zero. For
					// example, cap 100 with 98 units gives 2 instead of 3.
					produced = Mathf.Max(owner.GetUnitsMaxCount() - (float)owner.currentUnitsCount, 0f);
				}
				if (produced > 0f)
				{
					// Truncating before and after counts the whole units crossed. For example, 4.9
					// plus 0.2 goes from 4 to 5 and reports 1 new unit.
					int unitsBefore = (int)baseModule.value;
					baseModule.value += produced;
					int unitsAfter = (int)baseModule.value;
					int newUnits = unitsAfter - unitsBefore;
					if (newUnits > 0)
					{
						this.OnUnitsProduced(newUnits);
					}
					// Accumulates the fractional amount actually added.
					this.values.producedUnits += produced;
				}
			}
		}

		private void OnUnitsProduced(int count)
		{
            // Only the first PointsDefector2 modificator on the point is notified.
            BRINOLIO.Database.EnergySkills.Modificators.PointsDefector2.Modificator firstOrDefaultModificator = this.pointInfo.GetFirstOrDefaultModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsDefector2.Modificator>(null);
			if (firstOrDefaultModificator == null)
			{
				return;
			}
			firstOrDefaultModificator.OnUnitsProduced(this.pointInfo, count);
		}

		/// <summary>
		/// A neutral owner with a non-negative maxValueNeutral uses that value. Otherwise it is the
		/// ceiling of maxValue times the battle multiplier, for example 30 × 1.25 = 37.5, which
		/// becomes 38.
		/// </summary>
		public int maxProductionValue
		{
			get
			{
				Battle battle = this.GetBattle();
				BaseModule baseModule = this.pointInfo.baseModule;
				if (this.GetOwner() == this.GetBattle().players.neutral && baseModule.values.maxValueNeutral >= 0)
				{
					return baseModule.values.maxValueNeutral;
				}
				return Mathf.CeilToInt((float)baseModule.buildingInfo.parameters.maxValue * battle.parameters.buildings.productionLimitMultiplier);
			}
		}

		public bool CanIncreaseCount()
		{
			BaseModule baseModule = this.pointInfo.baseModule;
			if (baseModule.values.isDisabled)
			{
				return false;
			}
			if (this.pointInfo.ContainsModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsInvulnerability.Modificator>())
			{
				return false;
			}
			// Upgrading into a building whose increaseTime is not positive stops production for
			// the whole upgrade.
			if (baseModule.IsUpgrading() && baseModule.values.upgradeResult.parameters.increaseTime <= 0f)
			{
				return false;
			}
			// Fills the scratch list field with every PointsProductionLimit modificator on this
			// point.
			this.pointInfo.GetModificators<PointsProductionLimit.Modificator>(this.productionLimitModificators, null);
			// -1 means there are no modificators; otherwise the smallest limit among them is used.
			// Non-positive results are ignored below. For example, limits 20 and 15 against a
			// maximum of 38 give 15.
			int modificatorsLimit = (this.productionLimitModificators.Count <= 0) ? -1 : this.productionLimitModificators.Min((PointsProductionLimit.Modificator x) => x.info.maxUnitProductionLimit);
			int limit = this.maxProductionValue;
			limit = ((modificatorsLimit <= 0) ? limit : Mathf.Min(modificatorsLimit, limit));
            return baseModule.value < limit;
		}

		public override void OnOwnerChanged(Player oldOwner, Player newOwner)
		{
			base.OnOwnerChanged(oldOwner, newOwner);
			this.values.producedUnits = 0f;
		}

		private readonly List<PointsProductionLimit.Modificator> productionLimitModificators = new List<PointsProductionLimit.Modificator>();

		public class Values : ValuesBase
		{
			public void CopyFrom(HouseModule.Values values)
			{
				this.productionSpeedCoefficient = values.productionSpeedCoefficient;
				this.producedUnits = values.producedUnits;
			}

			public float producedUnits;

			public float productionSpeedCoefficient = 1f;
		}
	}
}
