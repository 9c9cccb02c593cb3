/*
 * When the skill is used, closes every unit group that set out from one of the selected points.
 * With no points it does nothing but still reports success.
 */
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	public class PointsWarChains : SkillPointModificatorInfoBase
	{
		public override ModificatorBase Create()
		{
			return new Modificator(this);
		}
		
		public class Modificator : PointsModificatorBase
		{
			public Modificator(PointsWarChains info) : base(info)
			{
				this.info = info;
			}
			public PointsWarChains info { get; private set; }

			protected override bool Use()
			{
				if (!base.Use()) return false;
				if(!points.Any())
					return true;
				// The battle's groups form a chain, followed through next until null; next is read
				// before the group is changed.
				var group = Battle.current.units.groups.first;
				while (group != null)
				{
					var gr = group;
					group = group.next;
					if(points.Any(x=>gr.fromPoint == x))
						gr.closed = true;
				}
				return true;
			}

			public override ModificatorBase Clone()
			{
				var result = base.Clone() as Modificator;
				if (result == null) return null;
				result.info = info;
				return result;
			}
		}
	}
}
