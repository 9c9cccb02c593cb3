/*
 * Sets up a kill skill that removes units over time. On each tick, optionally spaced out by
 * killEvery, it kills non-fake units from the filter one at a time and records each kill in the
 * owner's statistics. Once maxKills is reached, it deactivates itself on its skill element. A
 * negative maxKills means there is no limit. The modificator keeps its own kill count and timer,
 * and Clone copies both.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsKill : SkillUnitsModificatorInfoBase, IModifiableUnitsCount
	{
		[Header("Set to -1 if you need in infinity count")]
		public GDInt maxKills;

		[Header("Kill timer")]
		public GDFloat killEvery;

		public bool noPuff;

		/// <summary>
		/// All three unit-count properties read and write maxKills, truncating the float to an int.
		/// </summary>
		public float effectUnitsCount
		{
			get
			{
				return this.maxKills.Get();
			}
			set
			{
				this.maxKills.ForceSet((int)value);
			}
		}

		public float effectUnitsCountFromValue
		{
			get
			{
				return this.maxKills.Get();
			}
			set
			{
				this.maxKills.ForceSet((int)value);
			}
		}

		public float effectUnitsCountToValue
		{
			get
			{
				return this.maxKills.Get();
			}
			set
			{
				this.maxKills.ForceSet((int)value);
			}
		}

		public override ModificatorBase Create()
		{
			return new UnitsKill.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public UnitsKill unitsKillInfo { get; private set; }

			public bool isComplete
			{
				get
				{
					// Complete only when the limit is non-negative and has been reached: maxKills
					// -1 never completes, and maxKills 0 is complete before any kill.
					return this.unitsKillInfo.maxKills.Get() >= 0 && this.unitsKillInfo.maxKills.Get() <= this.killedCount;
				}
			}

			public int killedCount { get; private set; }

			public float killTimer { get; private set; }

			public Modificator(UnitsKill info) : base(info)
			{
				this.unitsKillInfo = info;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				if (!this.isComplete)
				{
					if (this.unitsKillInfo.killEvery.Get() > 0f)
					{
						// The kill fires when the timer was already at or below zero before this
						// tick. With killEvery 1 and steps of 0.4, a timer starting at 0 kills on
						// the first tick, then sees 1, 0.6, 0.2 and -0.2, and kills again on the
						// fifth tick.
						float timerBefore = this.killTimer;
						this.killTimer -= deltaTime;
						if (timerBefore > 0f)
						{
							return;
						}
						this.killTimer = this.unitsKillInfo.killEvery.Get();
					}
					List<IModifiable> objects = this.element.filter.GetObjects(this.skillElement, 0f);
					if (objects == null)
					{
						return;
					}
					for (int i = 0; i < objects.Count; i++)
					{
						// Checked before each unit, so a single tick never kills more than the
						// remaining allowance.
						if (this.isComplete)
						{
							break;
						}
						Unit unit = objects[i] as Unit;
						if (unit != null)
						{
							if (!unit.isFake)
							{
								unit.Kill(PlayerStatistic.Key.UnitsDeadBySkills, false, false, this.unitsKillInfo.noPuff, UnitSoulDrawer.EffectType.None);
								this.skillElement.owner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, 1f);
								this.killedCount++;
								Battle.current.skills.AddAffectedUnitsCount(1);
								if (this.isComplete)
								{
									// Reaching the limit deactivates this modificator on its
									// element and ends the loop.
									this.skillElement.Deactivate(this);
									break;
								}
							}
						}
					}
				}
			}

			public override ModificatorBase Clone()
			{
				UnitsKill.Modificator modificator = base.Clone() as UnitsKill.Modificator;
				if (modificator == null)
				{
					return null;
				}
				modificator.killedCount = this.killedCount;
				modificator.killTimer = this.killTimer;
				modificator.unitsKillInfo = this.unitsKillInfo;
				return modificator;
			}
		}
	}
}
