/*
 * When its window finishes showing, adds flags to the current battle or subtracts them from it,
 * depending on method. Because flags is a bit mask, one module can switch several BattleFlags at
 * once.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Gameplay.Modules.Gameplay;
using ASU = BRINOLIO.Managers.SocialUtils;
using ASP = BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.GameplayTutorial.Modules {

	public class EnableDisableBattleFlags : WindowModule {

		public MethodType method;

		[BitMask(typeof(BattleFlags))]
		public BattleFlags flags;

		public override void OnShowEnd() {
			
			base.OnShowEnd();

			switch (this.method) {
				
				case MethodType.Enable:
					
					Battle.current.AddFlags(this.flags);
					break;
					
				case MethodType.Disable:
					
					Battle.current.SubtractFlags(this.flags);
					break;

			}
			
		}
		
		public enum MethodType {

			Enable,
			Disable,

		}

	}

}
