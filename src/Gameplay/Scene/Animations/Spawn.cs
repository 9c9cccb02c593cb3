/*
 * When its animator state ends, notifies the PointView that spawning has finished, then has it
 * check its color with false.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Animations
{
    public class Spawn : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            PointView pv = animator.GetComponent<PointView>();
            pv.OnSpawnEvent();
            pv.CheckColor(false);
        }
    }
}
