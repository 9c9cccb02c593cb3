/*
 * Drives an emotion's animator. Play stores a completion callback, sets the side and play
 * parameters and plays the emotion's sound, and hovering switches the animator into its looping
 * state. The completion event, forwarded from the animator, runs the stored callback.
 */
using BRINOLIO.Gameplay.Scene.Animations;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.HUD
{
	public class EmotionView : WindowComponent, IEventCompleted
    {
        public Animator animator;

        private System.Action onComplete;

        /// <summary>
        /// These strings must match parameter names in the animator controller.
        /// </summary>
        public const string PLAY_ANIMATION = "Play";
        public const string LOOP_ANIMATION = "Loop";
        public const string SIDE_ANIMATION = "PlaySide";
        public const string PLAY_START_ANIMATION = "PlayStart";

        public void Play(int playSide, Database.EmotionInfo info, System.Action onComplete)
        {
            // Each Play replaces the previous callback, so only the latest one runs on completion.
            this.onComplete = onComplete;

            // Maps playSide onto the side parameter in quarters, so 0 gives 0.25 and 3 gives 1.0,
            // while hovering sets it to 0.
            var side = (playSide + 1) / 4f;
            this.animator.SetBool(EmotionView.LOOP_ANIMATION, false);
            this.animator.SetFloat(EmotionView.SIDE_ANIMATION, side);
            this.animator.SetBool(EmotionView.PLAY_ANIMATION, true);
            this.animator.SetTrigger(EmotionView.PLAY_START_ANIMATION);

            AudioManager.Play(info.audioOnUse);
        }

        public void OnActionCompletedEvent()
        {
            if (this.onComplete != null) this.onComplete();
        }

        public void OnHover(bool state)
        {
            if (state == true)
            {
                this.animator.SetBool(EmotionView.LOOP_ANIMATION, true);
                this.animator.SetFloat(EmotionView.SIDE_ANIMATION, 0f);
                this.animator.SetBool(EmotionView.PLAY_ANIMATION, true);
            }
            else
            {
                this.animator.SetFloat(EmotionView.SIDE_ANIMATION, 0f);
                this.animator.SetBool(EmotionView.PLAY_ANIMATION, false);
            }
        }
    }
}
