/*
 * On use, gives units from the element's filter magnet pulls toward gameplay points. Points whose
 * owner matches blastTargetOwner relative to the skill owner are sorted by distance from the mouse
 * position. Units then take the nearest potinsCount of those points in turn. The shared Magnet is
 * built from magnetData in OnLoad and dropped in OnUnload.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;
using UnityEngine.Extensions;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsBlast : SkillUnitsModificatorInfoBase
	{
		public Magnet.MagnetData magnetData;

		public PlayersFilter blastTargetOwner;
		public int potinsCount;

		/// <summary>
		/// Built in OnLoad; Blast allocates from it, so it must be loaded before the skill is used.
		/// </summary>
		private Magnet magnet;

		public class Modificator : UnitsModificatorBase
		{
			public readonly UnitsBlast info;

			public Modificator(UnitsBlast info) : base(info) => this.info = info;

			/// <summary>
			/// The blast runs only when base.Use succeeds, so at most once per modificator.
			/// </summary>
			protected override bool Use()
			{
				if (!base.Use())
				{
					return false;
				}

				Blast();

				return true;
			}

			private void Blast()
			{
				List<PointInfo> points =
					Battle.current.gameplay.points
						.Where(x => Battle.current.players.CompareMyRelations(owner, x.GetOwner(), info.blastTargetOwner))
						.OrderBy(x => (x.position - skillElement.mousePosition).sqrMagnitude)
						.ToList();

				List<IModifiable> modifiable = element.filter.GetObjects(skillElement);
				if (modifiable == null)
				{
					return;
				}

				int pointIndex = 0;
				// Example: 5 matching points and potinsCount 2 give count 2, so units alternate
				// between the two nearest points; a potinsCount of 0 or less sends every unit to
				// the nearest point.
				int count = Mathf.Min(points.Count, info.potinsCount);
				if (points.Count == 0)
				{
					return;
				}

				for (int i = 0; i < modifiable.Count; i++)
				{
					Unit unit = modifiable[i] as Unit;

					if (unit == null)
					{
						continue;
					}

					// Units already held by a magnet are skipped.
					if (unit.magnetInfo != null)
					{
						continue;
					}

					var magnetInfo = info.magnet.Allocate();
					magnetInfo.SetTarget(unit, points[pointIndex++]);
					unit.magnetInfo = magnetInfo;

					if (pointIndex < count)
					{
						continue;
					}

					pointIndex = 0;
				}
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		public override void OnLoad(System.Action callback)
		{
			magnet = new Magnet(magnetData);

			base.OnLoad(callback);
		}

		public override void OnUnload()
		{
			magnet = null;
			base.OnUnload();
		}
	}
}
