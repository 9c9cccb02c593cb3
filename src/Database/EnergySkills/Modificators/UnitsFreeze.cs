/*
 * Sets up a freeze skill that is checked every tick. Each filtered unit that is not already frozen
 * gets a random freeze time between the minimum and maximum durations, loses invisibility, shows
 * the aura halo, adjusts the skill counter and is counted as affected. Units that are still frozen
 * are skipped, so a unit staying in the area is frozen again only after its timer has run out.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using Random = BRINOLIO.Gameplay.Modules.Random;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsFreeze : SkillUnitsModificatorInfoBase, IModifiableEffectDuration
	{
		public float minFreezeDuration = 10f;

		public float maxFreezeDuration = 14f;

		public float effectDuration
		{
			get
			{
				return 0f;
			}
			set
			{
			}
		}

		/// <summary>
		/// The from and to duration values map onto the minimum and maximum freeze times.
		/// </summary>
		public float effectDurationFromValue
		{
			get
			{
				return this.minFreezeDuration;
			}
			set
			{
				this.minFreezeDuration = value;
			}
		}

		public float effectDurationToValue
		{
			get
			{
				return this.maxFreezeDuration;
			}
			set
			{
				this.maxFreezeDuration = value;
			}
		}

		public override ModificatorBase Create()
		{
			return new UnitsFreeze.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			private UnitsFreeze info;

			public Modificator(UnitsFreeze info) : base(info)
			{
				this.info = info;
			}

			public override ModificatorBase Clone()
			{
				// Clone carries the info reference over to the new modificator; if the cast fails,
				// it returns null.
				UnitsFreeze.Modificator modificator = base.Clone() as UnitsFreeze.Modificator;
				if (modificator == null)
				{
					return null;
				}
				modificator.info = this.info;
				return modificator;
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
						// A timer of zero or below means the unit is not frozen. With the
						// defaults, a new freeze lasts between 10 and 14.
						if (unit.freezeTimer <= 0f)
						{
							unit.DisableInvisible();
							unit.freezeTimer = Random.GetFloat(this.info.minFreezeDuration, this.info.maxFreezeDuration);
							unit.AddHalo(this.info.auraType);
							this.ApplySkillCounter(unit);
							Battle.current.skills.AddAffectedUnitsCount(1);
						}
					}
				}
			}
		}
	}
}
