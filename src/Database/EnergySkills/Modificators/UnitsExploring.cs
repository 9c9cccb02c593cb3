/*
 * Sets up a scouting skill. Once the base use succeeds, each unit returned by the skill's filter
 * is marked with showTarget, and its group's flag is set to record that some member carries that
 * mark.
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
	public class UnitsExploring : SkillUnitsModificatorInfoBase
	{
		public override ModificatorBase Create()
		{
			return new UnitsExploring.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
			{
			}

			protected override bool Use()
			{
				bool used = base.Use();
				bool result;
				if (used)
				{
					this.ScanUnits();
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}

			private void ScanUnits()
			{
				List<IModifiable> objects = this.element.filter.GetObjects(this.skillElement, 0f);
				if (objects == null)
				{
					return;
				}
				for (int i = 0; i < objects.Count; i++)
				{
					Unit unit = objects[i] as Unit;
					if (unit == null)
					{
						return;
					}
					unit.showTarget = true;
					// The group flag is set together with the unit flag, so the group knows at
					// least one of its units is marked.
					unit.group.hasAnyUnitWithShowTargetFlag = true;
				}
			}
		}
	}
}
