/*
 * Two window modules that act when their window starts showing. AiGo clears isDisabled on every
 * entry in the current battle's AI list, and AiStop sets it on every entry.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using ASU = BRINOLIO.Managers.SocialUtils;

namespace BRINOLIO.GameplayTutorial.Modules {

	public class AiGo : WindowModule {

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			var all = Battle.current.ai.list;
			for (int i = 0; i < all.Count; ++i) {

				var ai = all[i];
				ai.isDisabled = false;

			}
			
		}
		
	}

	public class AiStop : WindowModule {

		public override void OnShowBegin() {
			
			base.OnShowBegin();
			
			var all = Battle.current.ai.list;
			for (int i = 0; i < all.Count; ++i) {

				var ai = all[i];
				ai.isDisabled = true;

			}
			
		}
		
	}

}
