using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Magnet on target points: while it is on, every unit of the filtered owners that comes
	/// within range of such a point is pulled off its route straight into the point, with the
	/// magnet's speed, and enters it there. The points themselves cannot send units meanwhile.
	/// </summary>
	public class PointsMagnet : SkillPointModificatorInfoBase
	{
		public Magnet.MagnetData magnetData;

		public PlayersFilter unitsOwner = PlayersFilter.Enemies;
		/// <summary>
		/// Horizontal radius of the pull; the vertical one follows the world's aspect ratio.
		/// </summary>
		public float range = 100f;

		private Magnet magnet;

		public class Modificator : PointsModificatorBase
		{
			public readonly PointsMagnet info;

			public Modificator(PointsMagnet info) : base(info) => this.info = info;

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);

				if (!isUsed) return;

				Pull();
			}

			private void Pull()
			{
				List<PointInfo> points = this.points;
				if (points.Count == 0) return;

				Battle battle = Battle.current;
				float rangeY = info.range * battle.parameters.world.aspectRatio;

				for (var group = battle.units.groups.first; group != null; group = group.next)
				{
					if (!battle.players.CompareMyRelations(owner, group.owner, info.unitsOwner)) continue;

					for (var unit = group.units.first; unit != null; unit = unit.next)
					{
						// Units already carried by a magnet are left alone.
						if (unit.magnetInfo != null) continue;

						for (int i = 0; i < points.Count; i++)
						{
							PointInfo point = points[i];
							// A unit already heading into the point needs no pull.
							if (unit.route.GetTo(unit.direction) == point) continue;
							if (!BRINOLIO.Math.IsInEllipse(unit.position, point.position, info.range, rangeY)) continue;

							var magnetInfo = info.magnet.Allocate();
							magnetInfo.SetTarget(unit, point);
							unit.magnetInfo = magnetInfo;
							break;
						}
					}
				}
			}
		}

		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}

		public override void OnLoad(System.Action callback)
		{
			// The magnet is built on load from the configured data and dropped on unload.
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
