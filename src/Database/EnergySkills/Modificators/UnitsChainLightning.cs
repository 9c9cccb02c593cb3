/*
 * Once used, kills units from the element's filter that belong to one player, up to a limit. Every
 * tick after the base timing, KillUnits locks onto the owner of the first unit it finds. It then
 * kills only that player's units and adds each kill to the skill owner's statistics until the
 * counter exceeds randomUnitsCount. A randomUnitsCount of 0 or less sets no limit, and
 * effectUnitsCount reads and writes that field.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ME;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsChainLightning : SkillUnitsModificatorInfoBase, IModifiableUnitsCount
	{
		public class Modificator : UnitsModificatorBase
		{
			public readonly UnitsChainLightning info;
			private Player targetPlayer;
			private int counter;

			public Modificator(UnitsChainLightning info) : base(info) => this.info = info;

			/// <summary>
			/// Completion needs counter above randomUnitsCount; 0 or less means it never completes.
			/// </summary>
			public bool isComplete => info.randomUnitsCount > 0 && counter > info.randomUnitsCount;

			public override ModificatorBase Clone()
			{
				var clone = base.Clone() as Modificator;

				if (clone == null)
				{
					return null;
				}

				clone.targetPlayer = targetPlayer;
				clone.counter = counter;

				return clone;
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);

				KillUnits();
			}

			private void KillUnits()
			{
				// Nothing is killed until Use has succeeded, which is after the activation delay
				// has run out.
				if (!isUsed)
				{
					return;
				}

				if (element.filter == null)
				{
					return;
				}

				if (isComplete)
				{
					return;
				}

				List<IModifiable> objects = element.filter.GetObjects(skillElement);

				if (objects == null)
				{
					return;
				}

				for (int i = 0; i < objects.Count; i++)
				{
					Unit unit = objects[i] as Unit;

					if (unit == null)
					{
						continue;
					}

					// The first unit seen fixes the target player, which is kept across ticks and
					// copied to clones.
					if (targetPlayer == null)
					{
						targetPlayer = unit.owner;
					}

					if (unit.owner != targetPlayer)
					{
						continue;
					}

					unit.Kill(PlayerStatistic.Key.UnitsDeadBySkills, false, false, false, UnitSoulDrawer.EffectType.ElectroShock);
					skillElement.owner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, 1f);

					// Checked after each kill so the pass stops as soon as the limit is passed.
					counter++;
					if (isComplete)
					{
						return;
					}
				}
			}
		}
		
		public UnityEngine.ParticleSystem deathAnimation;
		public int randomUnitsCount = 150;

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		public float effectUnitsCount
		{
			get => randomUnitsCount;
			set => randomUnitsCount = (int) value;
		}

		/// <summary>
		/// These two are plain storage, not tied to randomUnitsCount.
		/// </summary>
		public float effectUnitsCountFromValue { get; set; }
		public float effectUnitsCountToValue { get; set; }
	}
}
