/*
 * Listens to the battle's point-caught event from init to deinit, not only while shown. It
 * completes the owning TutorialScreenBase when a caught point's base module type equals type. A
 * null point, or info that is not a PointInfo, throws a UnityException.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.UI.GameplayTutorial.CatchNeutral;
using BRINOLIO.Gameplay.Modules.Mods;
using ASU = BRINOLIO.Managers.SocialUtils;
using ASP = BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.GameplayTutorial.Modules {

	public class Catch : UnityEngine.UI.Windows.WindowModule {

		public PointInfo.Type type;

		public override void OnInit() {
			
			base.OnInit();
			
			Battle.current.gameplay.onPointCatched.AddListener(this.OnAction);

		}

		public override void OnDeinit(System.Action callback) {
			
			// The listener is removed before the base deinit is called.
			Battle.current.gameplay.onPointCatched.RemoveListener(this.OnAction);

			base.OnDeinit(callback);

		}
		
		public void OnAction(BRINOLIO.Gameplay.Player oldOwner, Point point) {

			if (point == null) {
				
				throw new UnityException("Catch::OnAction event fired but point is null");

			}
			
			// The as cast yields null for info of another type as well as for missing info, so
			// both cases reach the same exception.
			var pointInfo = (point.info as PointInfo);
			if (pointInfo == null) {
				
				throw new UnityException("Catch::OnAction event fired but point.info is null");
				
			}

			if (pointInfo.baseModule.type == this.type) {
				
				this.GetWindow<BRINOLIO.UI.GameplayTutorial.TutorialScreenBase>().Complete();
				
			}
			
		}

	}

}
