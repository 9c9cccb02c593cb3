/*
 * Tutorial step that completes when a matching point is caught. It listens to the battle's
 * point-caught event from show begin to hide end. OnInit fetches the point at houseIndex and sets
 * oldOwner to the battle's neutral player, replacing any owner passed in.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Effects;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay;
using ASU = BRINOLIO.Managers.SocialUtils;

namespace BRINOLIO.UI.GameplayTutorial.CatchNeutral {


	public class CatchNeutralScreen : TutorialScreenBase {

		private Point point;
		private BRINOLIO.Gameplay.Player oldOwner;
		
		private int houseIndex = -1;

		public void OnParametersPass(int houseIndex, BRINOLIO.Gameplay.Player oldOwner = null) {

			this.houseIndex = houseIndex;
			this.oldOwner = oldOwner;

		}

		public override void OnInit() {

			base.OnInit();
			
			this.point = Battle.current.gameplay.GetPoint(this.houseIndex);
			this.oldOwner = Battle.current.players.neutral;

		}

		public override void OnDeinit(System.Action callback) {

			base.OnDeinit(callback);
			
			this.point = null;
			this.oldOwner = null;

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			Battle.current.gameplay.onPointCatched.AddListener(this.OnCatched);

		}

		public override void OnHideEnd() {
			
			base.OnHideEnd();
			
			// The battle may be gone by the time hiding ends, so the listener is removed only when
			// a battle exists.
			if (Battle.current != null) {
				
				Battle.current.gameplay.onPointCatched.RemoveListener(this.OnCatched);
				
			}
			
		}

		private void OnCatched(BRINOLIO.Gameplay.Player oldOwner, Point point) {

			// A null stored point or owner matches any value. For example, if no point was found,
			// catching any point from the neutral player completes the step.
			var isSame = this.point == null || this.point == point;
			var isOldSame = this.oldOwner == null || this.oldOwner == oldOwner;
			if (isSame == true && isOldSame == true) {
				
				this.Complete();
				
			}
			
		}

	}

	public class CatchNeutralScreenBase : GameplayTutorialContainer {

	}
}
