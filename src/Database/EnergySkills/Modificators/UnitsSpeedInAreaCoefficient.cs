/*
 * Sets up an area speed skill. On every tick while the modificator is in use, each unit returned
 * by the filter has its area speed coefficient multiplied by speedCoefficient. A missing filter or
 * an empty result does nothing.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsSpeedInAreaCoefficient : SkillUnitsModificatorInfoBase
	{
		public float speedCoefficient = 1f;

		public override ModificatorBase Create()
		{
			return new UnitsSpeedInAreaCoefficient.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public readonly UnitsSpeedInAreaCoefficient info;

			public Modificator(UnitsSpeedInAreaCoefficient info) : base(info)
			{
				this.info = info;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				this.UpdateEffect();
			}

			private void UpdateEffect()
			{
				// Ticks while isUsed is false leave units untouched.
				if (this.isUsed)
				{
					SkillFilterBase filter = this.element.filter;
					if (!(filter == null))
					{
						List<IModifiable> objects = filter.GetObjects(this.skillElement, 0f);
						if (objects != null)
						{
							for (int i = 0; i < objects.Count; i++)
							{
								Unit unit = objects[i] as Unit;
								if (!(unit == null))
								{
									// Multiplying lets effects stack within a tick: two areas of
									// 0.5 acting on the same unit turn 1 into 0.25.
									unit.areaSpeedCoefficient *= this.info.speedCoefficient;
								}
							}
						}
					}
				}
			}
		}
	}
}
