/*
 * Sets up a disarm skill that weakens ground units' attack when it activates. After the base class
 * attaches the modificator to every target, each non-flying Unit among them is disarmed with
 * attackCoefficient. Flying units and non-unit targets are left untouched.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsDisarm : SkillUnitsModificatorInfoBase, IModifiableEffectForce
	{
		public float attackCoefficient = 0.5f;

		/// <summary>
		/// Exposes attackCoefficient as the generic effect force, so tuning this property changes
		/// the disarm strength (0.5 by default). The from and to values below are separate stored
		/// numbers.
		/// </summary>
		public float effectForce
		{
			get
			{
				return this.attackCoefficient;
			}
			set
			{
				this.attackCoefficient = value;
			}
		}

		public float effectForceFromValue { get; set; }

		public float effectForceToValue { get; set; }

		public override ModificatorBase Create()
		{
			return new UnitsDisarm.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public readonly UnitsDisarm info;

			public Modificator(UnitsDisarm info) : base(info)
			{
				this.info = info;
			}

			public override bool OnActivate(IEnumerable<IModifiable> modifiable)
			{
				bool activated = base.OnActivate(modifiable);
				bool result;
				if (activated)
				{
					this.DisarmUnits(modifiable);
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}

			private void DisarmUnits(IEnumerable<IModifiable> modifiable)
			{
				foreach (IModifiable current in modifiable)
				{
					Unit unit = current as Unit;
					if (!(unit == null))
					{
						if (!unit.group.isFlying)
						{
							unit.Disarm(this.info.attackCoefficient);
						}
					}
				}
			}
		}
	}
}
