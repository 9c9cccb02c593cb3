/*
 * Animator state behaviour for a PointView's despawn state: entering the state stops its firing,
 * and leaving the state reports the despawn to the PointView.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Animations
{
    public class Despawn : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            PointView pv = animator.GetComponent<PointView>();
            pv.OnDespawnEvent();
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            PointView pv = animator.GetComponent<PointView>();
            pv.StopFire();
        }
    }
}
