/*
 * Completes the owning tutorial screen a set number of seconds after the window finishes showing,
 * using a global tween tagged with this module. Hiding cancels the pending tween, and a time of
 * zero or less turns the timer off.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;

    public class CloseByTime : WindowModule
    {
        public float time = 2.0f;


        public override void OnHideBegin()
        {
            base.OnHideBegin();

            TweenerGlobal.instance.removeTweens(this);
        }

        public override void OnShowEnd()
        {
            base.OnShowEnd();

            if (this.time > 0.0f)
            {
                TweenerGlobal.instance.removeTweens(this);
                // Any earlier timer is removed first, so showing again restarts the countdown
                // instead of leaving two timers running.
                TweenerGlobal.instance.addTween(this, this.time, 0.0f).tag(this).onComplete(() =>
                {
                    this.GetWindow<BRINOLIO.UI.GameplayTutorial.TutorialScreenBase>().Complete();
                });
            }
        }
    }
}
