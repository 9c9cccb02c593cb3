/*
 * A tutorial screen that completes when the player selects two or more points at once. It
 * subscribes to the input onPointsSelected event only while shown.
 */
namespace BRINOLIO.UI.GameplayTutorial.MultiSelection
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using System.Collections.Generic;
    using BRINOLIO.UI.GameplayTutorial;

    public class MultiSelectionScreen : TutorialScreenBase
    {
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.input.onPointsSelected.AddListener(this.OnSelection);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.input.onPointsSelected.RemoveListener(this.OnSelection);
        }

        private void OnSelection(List<Point> points)
        {
            // A null list or a single-point selection is ignored: selecting 1 point does nothing,
            // while 2 or more completes.
            if (points != null && points.Count >= 2)
            {
                this.Complete();
            }
        }
    }
}
