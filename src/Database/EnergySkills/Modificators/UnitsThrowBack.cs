/*
 * Sets up a throw-back skill that is applied every tick. Each unit returned by the filter is
 * passed this info object through ThrowBack, which carries the timing and alpha settings with it.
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
	public class UnitsThrowBack : SkillUnitsModificatorInfoBase, IModifiableEffectDuration
	{
		public float timeBack = 3f;

		public float duration = 0.5f;

		public float unitAlpha = 0.5f;

		/// <summary>
		/// timeBack backs all three duration properties, so setting any one of them changes the
		/// single throw-back time, which is 3 by default.
		/// </summary>
		public float effectDuration
		{
			get
			{
				return this.timeBack;
			}
			set
			{
				this.timeBack = value;
			}
		}

		public float effectDurationFromValue
		{
			get
			{
				return this.timeBack;
			}
			set
			{
				this.timeBack = value;
			}
		}

		public float effectDurationToValue
		{
			get
			{
				return this.timeBack;
			}
			set
			{
				this.timeBack = value;
			}
		}

		public override ModificatorBase Create()
		{
			return new UnitsThrowBack.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public readonly UnitsThrowBack info;

			public Modificator(UnitsThrowBack info) : base(info)
			{
				this.info = info;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				this.ThrowUnits();
			}

			private void ThrowUnits()
			{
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
						// There is no per-unit guard here, unlike the reverse skill, so this call
						// repeats every tick for as long as a unit is returned.
						unit.ThrowBack(this.info);
					}
				}
			}
		}
	}
}
