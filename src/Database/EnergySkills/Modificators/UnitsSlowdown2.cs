/*
 * Sets up a one-shot slowdown. When the skill is used, each filtered unit's speed coefficient is
 * divided by slowdownCoefficient and floored at a fixed minimum. The unit's skill counter is then
 * adjusted and it is counted as affected. Repeated uses stack until the floor is reached.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using System.Collections.Generic;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsSlowdown2 : SkillUnitsModificatorInfoBase, IModifiableUnitsSpeed
	{
		[Header("Parameters")]
		public float slowdownCoefficient;

		public float maxSlowdownCoefficient;

		public float unitsEffectSpeed
		{
			get
			{
				return this.slowdownCoefficient;
			}
			set
			{
				this.slowdownCoefficient = value;
			}
		}

		public override ModificatorBase Create()
		{
			return new UnitsSlowdown2.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			private readonly UnitsSlowdown2 info;

			/// <summary>
			/// Holds 3 until the constructor inverts it, so the floor every unit gets is one third.
			/// </summary>
			private readonly float maxSlowdownCoefficientInv = 3f;

			public Modificator(UnitsSlowdown2 info) : base(info)
			{
				this.info = info;
				this.maxSlowdownCoefficientInv = 1f / this.maxSlowdownCoefficientInv;
			}

			protected override bool Use()
			{
				bool used = base.Use();
				bool result;
				if (used)
				{
					this.SlowdownUnits();
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}

			private void SlowdownUnits()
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
						unit.speedCoefficient /= this.info.slowdownCoefficient;
						// Worked example with slowdownCoefficient 2: a speed of 1 becomes 0.5, and
						// a second use gives 0.25, which the floor raises to about 0.333.
						unit.speedCoefficient = Mathf.Max(this.maxSlowdownCoefficientInv, unit.speedCoefficient);
						this.ApplySkillCounter(unit);
						Battle.current.skills.AddAffectedUnitsCount(1);
					}
				}
			}
		}
	}
}
