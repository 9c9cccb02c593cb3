/*
 * Sets up a slowdown skill that is applied every tick. Each filtered unit has its skill slowdown
 * coefficient set to the configured value and is counted as affected.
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
	public class UnitsSlowdown : SkillUnitsModificatorInfoBase, IModifiableUnitsSpeed
	{
		[Header("Parameters")]
		public float slowdownCoefficient;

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
			return new UnitsSlowdown.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			private readonly UnitsSlowdown info;

			public Modificator(UnitsSlowdown info) : base(info)
			{
				this.info = info;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				this.SlowdownUnits();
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
						// Assigning rather than multiplying stops repeated ticks from compounding:
						// a coefficient of 0.5 stays 0.5 however long the unit remains.
						unit.skillSlowdownCoefficient = this.info.slowdownCoefficient;
						// The affected count grows on every tick for every unit, not just once per
						// unit.
						Battle.current.skills.AddAffectedUnitsCount(1);
					}
				}
			}
		}
	}
}
