/*
 * Passes the animator's completion event on to the linked EmotionView, which runs its stored
 * callback.
 */
using BRINOLIO.Gameplay.Scene.Animations;
using UnityEngine;

namespace BRINOLIO.Gameplay.HUD
{
	public class EmotionAnimatorEvent : MonoBehaviour, IEventCompleted
	{
        public EmotionView view;

        public void OnActionCompletedEvent()
        {
            this.view.OnActionCompletedEvent();
        }
    }
}
