/*
 * Sets up a skill that sends units home on every tick. Each unit returned by the filter is killed.
 * If the route point chosen by its direction belongs to the unit's own player, a soul is spawned
 * at that point first.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using System.Collections.Generic;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class UnitsGoHome : SkillUnitsModificatorInfoBase
	{
		public override ModificatorBase Create()
		{
			return new UnitsGoHome.Modificator(this);
		}

		public class Modificator : UnitsModificatorBase
		{
			public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
			{
			}

			public override void AdvanceTick(float deltaTime)
			{
				base.AdvanceTick(deltaTime);
				this.MoveUnitsHome();
			}

			private void MoveUnitsHome()
			{
				List<IModifiable> objects = this.element.filter.GetObjects(this.skillElement, 0f);
				if (objects == null)
				{
					return;
				}
				BRINOLIO.Gameplay.Modules.Units.Module units = Battle.current.units;
				for (int i = 0; i < objects.Count; i++)
				{
					Unit unit = objects[i] as Unit;
					if (!(unit == null))
					{
						// When direction is false the route's toPoint is used; otherwise its
						// fromPoint is used.
						PointInfo pointInfo = (!unit.direction) ? unit.route.toPoint : unit.route.fromPoint;
						bool soulSpawned = false;
						// A soul is spawned only at a point owned by the unit's own player, and
						// the Kill call is told whether that happened.
						if (pointInfo.GetOwner() == unit.owner)
						{
							units.SpawnSoul(unit, pointInfo, Vector2.zero);
							soulSpawned = true;
						}
						unit.Kill(PlayerStatistic.Key.UnitsDeadBySkills, true, soulSpawned, false, UnitSoulDrawer.EffectType.None);
						Battle.current.skills.AddAffectedUnitsCount(1);
					}
				}
			}
		}
	}
}
