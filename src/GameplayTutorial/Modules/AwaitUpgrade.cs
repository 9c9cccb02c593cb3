/*
 * Each time its window starts showing, passes awaitingType to the current battle's HUD screen
 * through DontCloseUpgradeMenuUntilUpgrade.
 */
using UnityEngine;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Managers;
using ASU = BRINOLIO.Managers.SocialUtils;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;

namespace BRINOLIO.GameplayTutorial.Modules {
	
	using BRINOLIO.Gameplay.Modules.Mods;
	
	public class AwaitUpgrade : UnityEngine.UI.Windows.WindowModule {

		public PointInfo.Type awaitingType;

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			Battle.current.GetRoot().hudScreen.DontCloseUpgradeMenuUntilUpgrade(this.awaitingType);

		}

	}
	
}
