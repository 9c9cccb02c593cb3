/*
 * On entering its state, reports action completion to the IEventCompleted component on the
 * animator's object.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene.Animations
{
    public class EventCompleted : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            IEventCompleted ec = animator.GetComponent<IEventCompleted>();
            ec.OnActionCompletedEvent();
        }
    }
}
