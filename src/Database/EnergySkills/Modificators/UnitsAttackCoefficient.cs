/*
 * Skill data that scales the attack of the units a skill hits. Its modificator passes each
 * targeted unit's attackCoefficient through the configured FloatValue on activation. The
 * effectForce properties expose that value and its from and to bounds through
 * IModifiableEffectForce.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsAttackCoefficient : SkillUnitsModificatorInfoBase, IModifiableEffectForce
	{
		[Header("Attack coefficient")] public FloatValue value = new FloatValue();

		public class Modificator : UnitsModificatorBase
		{
			public Modificator(UnitsAttackCoefficient info) : base(info)
			{
				this.info = info;
			}

			public UnitsAttackCoefficient info { get; private set; }

			public override bool OnActivate(IEnumerable<IModifiable> modifiable)
			{
				if (!base.OnActivate(modifiable))
				{
					return false;
				}

				// Non-unit targets are skipped; each unit changed adds one to the battle's
				// affected count.
				foreach (IModifiable item in modifiable)
				{
					Unit unit = item as Unit;

					if (unit == null)
					{
						continue;
					}

					// Eval takes the unit's current coefficient, so a second activation works on
					// the already changed value.
					unit.attackCoefficient = info.value.Eval(unit.attackCoefficient);
					ApplySkillCounter(unit);
					Battle.current.skills.AddAffectedUnitsCount(1);
				}



				return true;
			}

			public override ModificatorBase Clone()
			{
				// Returns null when the base clone is not this type; otherwise the clone keeps the
				// same info object.
				Modificator clone = base.Clone() as Modificator;

				if (clone == null)
				{
					return null;
				}

				clone.info = info;

				return clone;
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		public float effectForce
		{
			get => value.value;
			set => this.value.value = value;
		}

		public float effectForceFromValue
		{
			get => value.fromValue;
			set => this.value.fromValue = value;
		}

		public float effectForceToValue
		{
			get => value.toValue;
			set => this.value.toValue = value;
		}
	}
}
