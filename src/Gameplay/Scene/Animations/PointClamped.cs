/*
 * Animator state behaviour that calls OnClampedEvent on the PointView at most once per state
 * visit. The call happens when normalized time first reaches clampMoment, or on exit if that
 * moment was never reached.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Animations
{
    public class PointClamped : StateMachineBehaviour
    {
        /// <summary>
        /// Latch reset on each state enter, so the clamp event fires at most once per visit.
        /// </summary>
        bool isClamped;
        public float clampMoment = 0.5f;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            this.isClamped = false;
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            if (this.isClamped == true) return;
            // The normalized time is compared directly, so the threshold does not depend on
            // length. Example: length 2 with clampMoment 0.5 fires at normalizedTime 0.5.
            if (stateInfo.normalizedTime < this.clampMoment) return;
            this.isClamped = true;
            var pv = animator.GetComponent<PointView>();
            if (pv == null) return;
            pv.OnClampedEvent();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Exit covers a state left early, e.g. interrupted at normalizedTime 0.3 with
            // clampMoment 0.5; the event still fires once.
            if (this.isClamped == true) return;
            var pv = animator.GetComponent<PointView>();
            if (pv == null) return;
            pv.OnClampedEvent();
        }
    }
}
