/*
 * Implements a dispel skill that strips effects in three passes once the base use succeeds.
 * DespelUnits resets each filtered unit's speed, scale, attack and freeze state, drops
 * invisibility and halos, and removes fake units from their group. DespelPoints deactivates point
 * modificators that come from skill slots up to skillMaxSlotId and belong to non-neutral players.
 * DespelPlaceholders deactivates energy-spending skill elements that carry a placeholder
 * modificator whose target lies within pointsFilter range of this skill's mouse position. Without
 * pointsFilter, the last two passes do nothing.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.EnergySkills.Filters;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsDespell2 : SkillUnitsModificatorInfoBase
	{
		[Header("Parameters")]
		public int skillMaxSlotId;

		public SkillFilterBase pointsFilter;

		public override ModificatorBase Create()
		{
			return new UnitsDespell2.Modificator(this);
		}

		public class Modificator : PlayersModificatorBase
		{
			private UnitsDespell2 info;

			public Modificator(UnitsDespell2 infoBase) : base(infoBase)
			{
				this.info = infoBase;
			}

			protected override bool Use()
			{
				bool result;
				if (!base.Use())
				{
					result = false;
				}
				else
				{
					// The three passes run in this fixed order, each one reading the current
					// battle state.
					this.DespelUnits();
					this.DespelPoints();
					this.DespelPlaceholders();
					result = true;
				}
				return result;
			}

			private void DespelPoints()
			{
				SkillFilterBase pointsFilter = this.info.pointsFilter;
				if (pointsFilter == null)
				{
					return;
				}
				Player neutral = Battle.current.players.neutral;
				List<PointsModificatorBase> list = new List<PointsModificatorBase>();
				List<IModifiable> objects = pointsFilter.GetObjects(this.skillElement, 0f);
				for (int i = 0; i < objects.Count; i++)
				{
					PointInfo pointInfo = objects[i] as PointInfo;
					// Selects modificators from slots no higher than skillMaxSlotId whose owner is
					// not the neutral player, so neutral effects survive.
					pointInfo.GetModificators<PointsModificatorBase>(list, (PointsModificatorBase modificator) => modificator.skillElement.skillItem.slotIndex <= this.info.skillMaxSlotId && modificator.owner != neutral);
					for (int j = 0; j < list.Count; j++)
					{
						list[j].DeactivateByPoint(pointInfo);
					}
				}
			}

			private void DespelUnits()
			{
				SkillUnitsFilter skillUnitsFilter = this.element.filter as SkillUnitsFilter;
				if (skillUnitsFilter == null)
				{
					return;
				}
				List<IModifiable> units = skillUnitsFilter.GetUnits(this.skillElement, this.skillElement.mousePosition, true, 0f);
				if (units == null)
				{
					return;
				}
				// Built once and shared by every unit's ResetAllHalo call in this pass.
				List<SkillEffectInfo.EffectType> list = new List<SkillEffectInfo.EffectType>
				{
					SkillEffectInfo.EffectType.Despell
				};
				for (int i = 0; i < units.Count; i++)
				{
					Unit unit = units[i] as Unit;
					if (unit != null)
					{
						unit.DisableInvisible();
						// Freeze, speed, scale and attack are set straight back to their neutral
						// values of 0 and 1, not undone effect by effect.
						unit.freezeTimer = 0f;
						unit.speedCoefficient = 1f;
						unit.scaleFactor = 1f;
						unit.attackCoefficient = 1f;
						unit.ResetAllHalo(list);
						// Fake units are removed through their group's kill handler instead of
						// being reset.
						if (unit.isFake)
						{
							unit.group.OnKill(unit);
						}
					}
				}
			}

			private void DespelPlaceholders()
			{
				SimpleDictionary<Player, BRINOLIO.Gameplay.Modules.SkillsModule.SkillItem> items = Battle.current.skills.items;
				Player neutral = Battle.current.players.neutral;
				Vector2 mousePosition = this.skillElement.mousePosition;
				for (int i = 0; i < items.Count; i++)
				{
					BRINOLIO.Gameplay.Modules.SkillsModule.SkillItem valueAt = items.GetValueAt(i);
					List<SkillItem> skillItems = valueAt.skillItems;
					for (int j = 0; j < skillItems.Count; j++)
					{
						// Only elements that spend energy are considered; ToList gives an indexed
						// list for the loop below.
						List<SkillElement> list = (from x in skillItems[j].elements
						where x.element.isSpendsEnergy == true
						select x).ToList<SkillElement>();
						for (int k = 0; k < list.Count; k++)
						{
							SkillElement skillElement = list[k];
							if (skillElement.owner != neutral)
							{
								List<ModificatorBase> list2 = skillElement.modificators.ToList<ModificatorBase>();
								for (int l = 0; l < list2.Count; l++)
								{
									ModificatorBase modificatorBase = list2[l];
									// Only a placeholder modificator qualifies an element for
									// removal; elements of the neutral player were already skipped
									// above.
									SkillPlaceHolderModificatorInfoBase skillPlaceHolderModificatorInfoBase = modificatorBase.infoBase as SkillPlaceHolderModificatorInfoBase;
									if (!(skillPlaceHolderModificatorInfoBase == null))
									{
										// The test uses pointsFilter and is skipped when it is null,
										// as in DespelPoints.
										if (this.info.pointsFilter != null && this.info.pointsFilter.InRange(skillElement.mousePosition, mousePosition))
										{
											skillElement.Deactivate();
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
