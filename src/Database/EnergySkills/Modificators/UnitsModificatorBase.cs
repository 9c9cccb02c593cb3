/*
 * Base class for unit skill modificators. On successful activation it attaches itself to every
 * target. It also offers a shared adjustment of a unit's positive skill count, based on the
 * skill's affect type. Subclasses that override OnActivate call this version first, so the
 * attachment happens before their own effect.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Database.Skills;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public abstract class UnitsModificatorBase : ModificatorBase
	{
		public override bool hasHalo
		{
			get
			{
				// Infos that are not unit modificator infos fall back to the base rule. Unit infos
				// have a halo when their aura type is not None.
				SkillUnitsModificatorInfoBase skillUnitsModificatorInfoBase = this.infoBase as SkillUnitsModificatorInfoBase;
				if (skillUnitsModificatorInfoBase == null)
				{
					return base.hasHalo;
				}
				return skillUnitsModificatorInfoBase.auraType != SkillEffectInfo.EffectType.None;
			}
		}

		public UnitsModificatorBase(SkillModificatorInfoBase infoBase) : base(infoBase)
		{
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
					current.AddModificator(this);
				}
				result = true;
			}
			return result;
		}

		public void ApplySkillCounter(Unit unit)
		{
			SkillData skillData = this.skillElement.skillItem.skillData;
			// Positive skills raise the count by one, negative skills lower it by one, and any
			// other affect type leaves it unchanged.
			switch (skillData.affectType)
			{
			case AISkillAssistant.AffectType.Positive:
				unit.positiveSkillsCount++;
				break;
			case AISkillAssistant.AffectType.Negative:
				unit.positiveSkillsCount--;
				break;
			}
		}
	}
}
