/*
 * A tutorial result screen that completes itself autoHideTime seconds after showing finishes,
 * using a coroutine. A time of zero or less turns the auto-complete off.
 */
namespace BRINOLIO.UI.GameplayTutorial.Result
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using System.Collections;
    using UnityEngine;
    using UI.GameplayTutorial;

    public class ResultScreen : TutorialScreenBase
    {
        public float autoHideTime = 4;

        public override void OnShowEnd()
        {
            base.OnShowEnd();

            if (this.autoHideTime > 0.0f)
            {
                this.StartCoroutine(this.HideByTime());
            }
        }

        private IEnumerator HideByTime()
        {
            // WaitForSeconds runs on Unity's scaled time, so a time scale of 0 keeps the screen
            // open.
            yield return new WaitForSeconds(this.autoHideTime);
            this.Complete();
        }
    }
}
