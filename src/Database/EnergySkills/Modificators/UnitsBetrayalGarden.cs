/*
 * Moves units picked by the element's filter under the skill owner's control for as long as they
 * stay in the area. Each tick, after the base timing, ScanUnits moves every unit not yet tagged
 * with this modificator's uniqueId into an owner group with the same route and tags it.
 * ReturnUnitsToOrigin then sends tagged units that no longer pass the filter back to a group of
 * their originOwner. Deactivation stops scanning and returns every tagged unit, whatever its
 * range.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsBetrayalGarden : SkillUnitsModificatorInfoBase
	{
		public class Modificator : UnitsModificatorBase
		{
			private Dictionary<Player, List<int>> originGroupInfos = new Dictionary<Player, List<int>>();
			private bool isDisabled;
			/// <summary>
			/// Scratch map from a source group to its destination group; it is cleared on each
			/// pass, so units from one group share one destination within that pass.
			/// </summary>
			private readonly Dictionary<UnitGroup, UnitGroup> matchGroups = new Dictionary<UnitGroup, UnitGroup>();

			public Modificator(SkillModificatorInfoBase infoBase)
				: base(infoBase) { }

			public override ModificatorBase Clone()
			{
				var clone = base.Clone() as Modificator;

				if (clone == null)
				{
					return null;
				}

				clone.originGroupInfos = originGroupInfos.ToDictionary(x => x.Key, x => new List<int>(x.Value));
				clone.isDisabled = isDisabled;

				return clone;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);

				ScanUnits();
			}

			private void ScanUnits()
			{
				if (isDisabled)
				{
					return;
				}

				List<IModifiable> modifiable = element.filter.GetObjects(skillElement);
				if (modifiable == null)
				{
					return;
				}

				// cached lookups to avoid per-unit allocations
				matchGroups.Clear();

				for (int i = 0; i < modifiable.Count; i++)
				{
					Unit unit = modifiable[i] as Unit;

					if (unit == null)
					{
						continue;
					}

					// Units already tagged by this modificator are not moved again.
					if (unit.betrayalGardenSkillId == uniqueId)
					{
						continue;
					}

					if (!matchGroups.TryGetValue(unit.group, out var matchGroup))
					{
						// Reuses an owner group with the same route, or clones one, and marks the
						// chosen group closed.
						matchGroup = Battle.current.units.FindGroupWithSameRoute(unit.group, owner) ??
						             Battle.current.units.CreateGroupCloneByRoute(unit.group, owner);

						matchGroups[unit.group] = matchGroup;
						matchGroup.closed = true;
					}

					unit.group.CutUnit(unit);
					matchGroup.InsertUnit(unit);

					unit.betrayalGardenSkillId = uniqueId;

					Battle.current.skills.AddAffectedUnitsCount(1);
				}

				// Runs right after converting with the range test on, so units that left the area
				// go back in the same tick.
				ReturnUnitsToOrigin(true);
			}

			private void ReturnUnitsToOrigin(bool testRange = true)
			{
				SkillUnitsFilter unitsFilter = element.filter as SkillUnitsFilter;

				if (unitsFilter == null)
				{
					return;
				}

				// cached matchGroups
				matchGroups.Clear();

				// Each next pointer is read before a unit can be cut, because cutting changes the
				// linked lists being walked.
				for (UnitGroup group = Battle.current.units.groups.first; group != null;)
				{
					UnitGroup nextGroup = group;
					group = group.next;

					if (nextGroup.owner != owner)
					{
						continue;
					}

					for (Unit unit = nextGroup.units.first; unit != null;)
					{
						Unit nextUnit = unit;
						unit = unit.next;

						if (nextUnit.betrayalGardenSkillId != uniqueId)
						{
							continue;
						}

						// With testRange on, units that still pass the filter stay; OnDeactivate
						// passes false, so every tagged unit is returned.
						if (testRange && unitsFilter.TestObject(skillElement, skillElement.mousePosition, nextUnit))
						{
							continue;
						}

						if (!matchGroups.TryGetValue(nextUnit.group, out var matchGroup))
						{
							matchGroup = Battle.current.units.FindGroupWithSameRoute(nextUnit.group, nextUnit.originOwner);

							if (matchGroup == null)
							{
								matchGroup =
									Battle.current.units.CreateGroupCloneByRoute(nextUnit.group, nextUnit.originOwner);
							}

							matchGroups[nextUnit.group] = matchGroup;
						}

						// A returning unit has invisibility switched off and its tag reset to -1.
						nextUnit.DisableInvisible();
						nextUnit.group.CutUnit(nextUnit);
						matchGroup.InsertUnit(nextUnit);
						nextUnit.betrayalGardenSkillId = -1;
					}
				}

				// cached lookups to avoid per-unit allocations
				matchGroups.Clear();
			}

			public override bool OnDeactivate()
			{
				// Set first, so any later tick skips scanning.
				isDisabled = true;

				base.OnDeactivate();
				ReturnUnitsToOrigin(false);
				return true;
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}
	}
}
