/*
 * Animator state behaviour that, on entering its state, tells the PointView on the same object to
 * switch to the configured player color.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Animations
{
    public class ChangeColor : StateMachineBehaviour
    {
        public Database.RaceInfo.PlayerColor color;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            PointView pv = animator.GetComponent<PointView>();
            pv.OnColorChangedEvent(this.color);
        }
    }
}
