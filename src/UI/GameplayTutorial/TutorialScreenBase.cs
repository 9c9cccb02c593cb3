/*
 * Base for tutorial step screens. It fetches the layout's TutorialComponent on init and drops it
 * on deinit. Complete advances the campaign at most once per show.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Windows;
using ASU = BRINOLIO.Managers.SocialUtils;
using BRINOLIO.GameplayTutorial.Components;
using BRINOLIO.Managers;

namespace BRINOLIO.UI.GameplayTutorial {

	public class TutorialScreenBase : GameplayTutorialContainer {

		protected TutorialComponent tutorial;

		private bool completed;

		public override void OnInit() {

			base.OnInit();

			this.GetLayoutComponent<TutorialComponent>(out this.tutorial);

		}

		public override void OnDeinit(System.Action callback) {

			base.OnDeinit(callback);

			this.tutorial = null;

		}

		public override void OnShowBegin() {

			base.OnShowBegin();

			// Reset on each show so that a step shown again can complete again.
			this.completed = false;

		}

		public void Complete() {

			if (this.completed == false) {

				this.completed = true;
				
				this.StartCoroutine(this.CompleteAction());
				
			}

		}

		private IEnumerator CompleteAction() {

			// This wait of 0.1 s runs in scaled time. If no campaign is active when it ends,
			// completing does nothing more.
			yield return new WaitForSeconds(0.1f);
			
			if (CampaignManager.IsActive() == true) {
				
				CampaignManager.PlayNext();
				
			}
			
		}

	}

}
