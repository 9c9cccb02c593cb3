/*
 * Permanently moves units picked by the element's filter into owner groups with the same route, up
 * to maxCount units. Each tick, after the base timing, ConvertUnits moves every unit it gets and
 * counts it, and it disables itself once the count reaches maxCount; deactivation disables it as
 * well. The IModifiableUnitsCount properties all read and write maxCount.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsBetrayalGarden2 : SkillUnitsModificatorInfoBase, IModifiableUnitsCount
	{
		/// <summary>
		/// A value of 0 or less, including the default -1, means no limit.
		/// </summary>
		public int maxCount = -1;

		public class Modificator : UnitsModificatorBase
		{
			private readonly UnitsBetrayalGarden2 info;
			private int counter;
			private bool isDisabled;
			/// <summary>
			/// Scratch map from a source group to its destination group, cleared on each pass.
			/// </summary>
			private readonly Dictionary<UnitGroup, UnitGroup> matchGroups = new Dictionary<UnitGroup, UnitGroup>();

			public Modificator(UnitsBetrayalGarden2 info) : base(info) => this.info = info;

			public override ModificatorBase Clone()
			{
				var clone = base.Clone() as Modificator;

				if (clone == null)
				{
					return null;
				}

				clone.counter = counter;
				clone.isDisabled = isDisabled;

				return clone;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);

				ConvertUnits();
			}

			private void ConvertUnits()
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

					counter++;
					
					Battle.current.skills.AddAffectedUnitsCount(1);

					// Example: maxCount 3 stops after the third moved unit, even partway through
					// the list; with maxCount 0 or less, converting goes on every tick.
					if (info.maxCount <= 0 || counter < info.maxCount)
					{
						continue;
					}

					isDisabled = true;

					return;
				}
			}

			public override bool OnDeactivate()
			{
				isDisabled = true;
				return base.OnDeactivate();
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		/// <summary>
		/// All three properties map to maxCount and truncate on set, so 2.9 becomes 2.
		/// </summary>
		public float effectUnitsCount
		{
			get => maxCount;
			set => maxCount = (int) value;
		}

		public float effectUnitsCountFromValue
		{
			get => maxCount;
			set => maxCount = (int) value;
		}

		public float effectUnitsCountToValue
		{
			get => maxCount;
			set => maxCount = (int) value;
		}
	}
}
