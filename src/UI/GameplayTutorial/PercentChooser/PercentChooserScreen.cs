/*
 * A tutorial screen that completes when the input reports that the percent changed to the expected
 * value. It listens only between show begin and hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.PercentChooser
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.UI.GameplayTutorial;

    public class PercentChooserScreen : TutorialScreenBase
    {
        private float percent = .25f;

        public void OnParametersPass(float percent = .25f)
        {
            this.percent = percent;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.input.onPercentChanged.AddListener(this.OnPercentChanged);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.input.onPercentChanged.RemoveListener(this.OnPercentChanged);
        }

        private void OnPercentChanged(float value)
        {
            // The comparison is exact float equality, so only a value identical to percent (0.25
            // by default) completes. A reported 0.2500001 would not.
            if (value == this.percent)
            {
                this.Complete();
            }
        }
    }
}
