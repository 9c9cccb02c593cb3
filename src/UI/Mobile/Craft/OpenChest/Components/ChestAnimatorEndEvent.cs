/*
 * Animator state behaviour that calls OnAnimationEnd on the ChestView attached to the animator's
 * GameObject once the state has played one full cycle.
 */
using BRINOLIO.Database;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Craft.OpenChest.Components
{
	public class ChestAnimatorEndEvent : StateMachineBehaviour
	{
		private bool fired = false;

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// normalizedTime counts cycles, so 0.98 does nothing and 1.02 fires. A later 2.0 is
			// skipped until OnStateEnter resets fired.
			if (!this.fired && stateInfo.normalizedTime >= 1.0f)
			{
				this.fired = true;
				var view = animator.GetComponent<ChestView>();
				if (view != null)
				{
					view.OnAnimationEnd();
				}
			}
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			this.fired = false;
		}
	}
}
