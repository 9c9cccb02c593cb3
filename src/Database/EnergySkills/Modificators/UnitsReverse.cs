/*
 * Sets up a reverse skill that is checked every tick. Each filtered unit is reversed at most once
 * per modificator, which is tracked by storing this modificator's uniqueId on the unit. Units that
 * have a throw-back skill set are skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsReverse : SkillUnitsModificatorInfoBase
	{
		public override ModificatorBase Create()
		{
			return new UnitsReverse.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
			{
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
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
						// Without the stored id, a unit staying in the area would be reversed
						// again on every tick.
						if (unit.lastReverseSkillId != this.uniqueId)
						{
							if (!(unit.throwBackSkill != null))
							{
								unit.lastReverseSkillId = this.uniqueId;
								unit.Reverse();
								Battle.current.skills.AddAffectedUnitsCount(1);
							}
						}
					}
				}
			}
		}
	}
}
