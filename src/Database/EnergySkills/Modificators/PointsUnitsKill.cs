/*
 * Kills units near each affected point, either every tick or on a fixed interval, until an
 * optional kill limit is reached. Units come from a units filter queried at each point's position.
 * Fake units are skipped, and each kill is recorded in the owner's statistics.
 */
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class PointsUnitsKill : SkillPointModificatorInfoBase
	{
		[Header("Filter")]
		public SkillFilterBase filter;
		[Header("Set to -1 if you need in infinity count")]
		public GDInt maxKills;
		[Header("Kill timer")]
		public GDFloat killEvery;

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		public class Modificator : PointsModificatorBase
		{
			public Modificator(PointsUnitsKill info) : base(info)
			{
				this.info = info;
				// Only a SkillUnitsFilter is usable here; other filter types leave unitsFilter
				// null.
				unitsFilter = this.info.filter as SkillUnitsFilter;
			}

			public PointsUnitsKill info { get; private set; }
			/// <summary>
			/// A negative maxKills never completes; zero or more completes once killedCount reaches
			/// it.
			/// </summary>
			public bool isComplete => info.maxKills.Get() >= 0 && info.maxKills.Get() <= killedCount;
			public int killedCount { get; private set; }
			public float killTimer { get; private set; }
			public SkillUnitsFilter unitsFilter { get; private set; }

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				if(isComplete) return;
				// With a positive interval, a pass runs only when the timer was already at or
				// below zero before this tick, and then restarts it. Starting from 0, the first
				// tick kills at once; with killEvery 1 the next pass comes on the first tick after
				// another second has elapsed.
				if (info.killEvery.Get() > 0f)
				{
					var oldKillTimer = killTimer;
					killTimer -= deltaTime;
					if (oldKillTimer > 0f) return;
					killTimer = info.killEvery.Get();
				}

				for (int j = 0; j < points.Count; j++)
				{
					var res = points[j];
					var units = unitsFilter.GetUnits(skillElement, res.GetPosition());
					// A null unit list ends the whole tick, so points after this one wait for the
					// next pass.
					if(units == null) return;
					for (var i = 0; i < units.Count; i++)
					{
						if (isComplete) return;

						var unitView = units[i] as Unit;
						if(unitView == null || unitView.isFake) continue;
						unitView.Kill(PlayerStatistic.Key.UnitsDeadBySkills);
						skillElement.owner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, 1);
						killedCount++;
						if (isComplete)
						{
							skillElement.Deactivate(this);
							break;
						}
					}
				}
			}

			public override ModificatorBase Clone()
			{
				var result = base.Clone() as Modificator;
				if (result == null) return null;
				result.killedCount = killedCount;
				result.killTimer = killTimer;
				result.info = info;
				return result;
			}
		}
	}
}
