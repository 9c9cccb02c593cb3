/*
 * Sets up a speed skill that is applied once, on activation. After the base class attaches the
 * modificator, each Unit target's speed coefficient is replaced by the configured FloatValue
 * evaluated against the current coefficient. The skill counter is then adjusted and the unit is
 * counted as affected.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using System.Collections.Generic;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsSpeedCoefficient : SkillUnitsModificatorInfoBase, IModifiableUnitsSpeed
	{
		[Header("UnitSpeed")]
		public FloatValue value = new FloatValue();

		/// <summary>
		/// Exposes the inner value of the FloatValue as the generic unit speed effect.
		/// </summary>
		public float unitsEffectSpeed
		{
			get
			{
				return this.value.value;
			}
			set
			{
				this.value.value = value;
			}
		}

		public override ModificatorBase Create()
		{
			return new UnitsSpeedCoefficient.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public UnitsSpeedCoefficient info { get; private set; }

			public Modificator(UnitsSpeedCoefficient info) : base(info)
			{
				this.info = info;
			}

			public override bool OnActivate(IEnumerable<IModifiable> modifiable)
			{
				bool activated = base.OnActivate(modifiable);
				bool result;
				if (!activated)
				{
					result = false;
				}
				else
				{
					foreach (IModifiable current in modifiable)
					{
						Unit unit = current as Unit;
						if (!(unit == null))
						{
							// The new speed comes from Eval on the unit's current coefficient, so
							// the result depends on whatever the coefficient was before this
							// skill.
							unit.speedCoefficient = this.info.value.Eval(unit.speedCoefficient);
							this.ApplySkillCounter(unit);
							Battle.current.skills.AddAffectedUnitsCount(1);
						}
					}
					result = true;
				}
				return result;
			}
		}
	}
}
