/*
 * Marks the skill owner as holding a special skill while this modificator is active. On activation
 * it deactivates the skill elements of every modificator of this same type found on the elements
 * of its own skill item, resets that item's special cooldown and sets hasSpecialSkill. On
 * deactivation it clears the flag and resets the cooldown again. A change of point type zeroes the
 * owner's special cooldown.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class HeroSpecial1 : SkillPointModificatorInfoBase
	{
		public class Modificator : PointsModificatorBase
		{
			public Modificator(HeroSpecial1 info) : base(info) { }

			public override bool OnActivate(IEnumerable<IModifiable> modifiable)
			{
				if (!base.OnActivate(modifiable))
				{
					return false;
				}

				// Matches are collected in full before any element is deactivated, so the element
				// and modificator lists are walked without Deactivate running in between.
				List<Modificator> modificatorList = new List<Modificator>();

				for (int i = 0; i < skillElement.skillItem.elements.Count; i++)
				{
					SkillElement element = skillElement.skillItem.elements[i];

					for (int k = 0; k < element.modificators.Count; k++)
					{
						// The as-cast skips modificators of any other type, and null entries too.
						Modificator modificator = element.modificators[k] as Modificator;

						if (modificator == null)
						{
							continue;
						}

						modificatorList.Add(modificator);
					}
				}

				for (int i = 0; i < modificatorList.Count; i++)
				{
					Modificator modificator = modificatorList[i];
					modificator.skillElement.Deactivate();
				}

				skillElement.skillItem.ResetSpecialCooldown();
				owner.hasSpecialSkill = true;

				return true;
			}

			public override void OnTypeChanged(PointInfo pointinfo, PointInfo.Type oldType, PointInfo.Type newType)
			{
				base.OnTypeChanged(pointinfo, oldType, newType);

				// The base handling always runs; only a real type change clears the cooldown.
				if (oldType == newType)
				{
					return;
				}

				owner.specialSkillCooldown = 0f;
			}

			public override bool OnDeactivate()
			{
				if (!base.OnDeactivate())
				{
					return false;
				}

				owner.hasSpecialSkill = false;

				skillElement.skillItem.ResetSpecialCooldown();

				return true;
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}
	}
}
