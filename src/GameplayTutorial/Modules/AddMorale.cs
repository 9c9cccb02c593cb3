/*
 * Adds moralePoints to the local player of the current battle when the window starts showing. If
 * delay is zero or less this happens at once, and otherwise it happens after delay through a tween
 * on the game-time tweener. Starting to hide cancels a pending tween.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using ASU = BRINOLIO.Managers.SocialUtils;

namespace BRINOLIO.GameplayTutorial.Modules {

	public class AddMorale : WindowModule {

		public float moralePoints;
		public float delay;

		private readonly object tweenerTag = new object();

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			if (this.delay <= 0f) {
				
				this.Use();
				
			} else {
				
				// Tweens carrying this instance's own tag object are removed first, so a repeated
				// show cannot queue two grants.
				TweenerGlobal.gameTimeInstance.removeTweens(this.tweenerTag);
				TweenerGlobal.gameTimeInstance.addTween<AddMorale>(this, this.delay, 0f, 1f).tag(this.tweenerTag, null).onComplete((x) => {
					
					this.Use();
					
				});
				
			}
			
		}

		public override void OnHideBegin() {
			
			base.OnHideBegin();
			
			TweenerGlobal.gameTimeInstance.removeTweens(this.tweenerTag);
			
		}

		private void Use() {
			
			var player = Battle.current.players.me;
			player.AddMoralePoints(this.moralePoints);
			
		}

	}

}
