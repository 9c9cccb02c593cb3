/*
 * Sets up an invisibility skill that is applied once, on activation. After the base class attaches
 * the modificator, each Unit target is made invisible for invisibilityDuration, with this info
 * object passed along. Each such unit also gets the skill counter adjustment and is counted as
 * affected. The alpha and fade settings travel with the info object handed to SetInvisible.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules.Units;
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsInvisibility : SkillUnitsModificatorInfoBase, IModifiableEffectDuration
	{
		public float alphaValue = 0.5f;

		public float detectedAlphaValue = 0.8f;

		/// <summary>
		/// The default of 100000 keeps units invisible for practically the whole battle;
		/// effectDuration reads and writes this field.
		/// </summary>
		public float invisibilityDuration = 100000f;

		public float fadeoutDuration = 0.5f;

		public float fadeinDuration = 1f;

		/// <summary>
		/// Fractions of the fade-in; these defaults split it into quarters.
		/// </summary>
		public float[] fadeinSteps = new float[]
		{
			0.25f,
			0.5f,
			0.75f
		};

		public float effectDuration
		{
			get
			{
				return this.invisibilityDuration;
			}
			set
			{
				this.invisibilityDuration = value;
			}
		}

		public float effectDurationFromValue { get; set; }

		public float effectDurationToValue { get; set; }

		public override ModificatorBase Create()
		{
			return new UnitsInvisibility.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public UnitsInvisibility info { get; private set; }

			public Modificator(UnitsInvisibility info) : base(info)
			{
				this.info = info;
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
						Unit unit = current as Unit;
						if (!(unit == null))
						{
							unit.SetInvisible(this.info.invisibilityDuration, this.info);
							this.ApplySkillCounter(unit);
							Battle.current.skills.AddAffectedUnitsCount(1);
						}
					}
					result = true;
				}
				return result;
			}

			/// <summary>
			/// Clone carries the same info reference over to the new modificator; if the cast
			/// fails, it returns null.
			/// </summary>
			public override ModificatorBase Clone()
			{
				UnitsInvisibility.Modificator modificator = base.Clone() as UnitsInvisibility.Modificator;
				if (modificator == null)
				{
					return null;
				}
				modificator.info = this.info;
				return modificator;
			}
		}
	}
}
