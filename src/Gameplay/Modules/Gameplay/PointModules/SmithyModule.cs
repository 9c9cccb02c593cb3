/*
 * Smithy point module: the constructor only forwards the point, Init is empty, and the
 * serializable Values copies nothing.
 */
using System;
using BRINOLIO.Extensions;

namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules
{
	public class SmithyModule : PointInfo.Module
	{
		public SmithyModule(PointInfo p) : base(p)
		{
		}

		public void Init(Database.Map.MapPointsModule.PointInfo info)
		{
		}

		[Serializable]
		public class Values : ValuesBase
		{
			public void CopyFrom(SmithyModule.Values values)
			{
			}
		}
	}
}
