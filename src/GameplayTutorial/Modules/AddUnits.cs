/*
 * Each time its window starts showing, looks up the point at index and calls its base module's
 * InsideWithAdd with the point's current owner, count and 1f.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using ASU = BRINOLIO.Managers.SocialUtils;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.GameplayTutorial.Modules {
	using BRINOLIO.Gameplay.Modules.AI;

	public class AddUnits : UnityEngine.UI.Windows.WindowModule {

		public int index;
		public int count;

		public override void OnShowBegin() {

			base.OnShowBegin();

			var pointInfo = Battle.current.gameplay.GetPointInfo(this.index);
			pointInfo.baseModule.InsideWithAdd(pointInfo.GetOwner(), this.count, 1f);

		}

	}

}
