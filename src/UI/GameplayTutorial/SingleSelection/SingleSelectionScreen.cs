/*
 * A tutorial screen that completes when the player selects a specific point. OnParametersPass
 * stores a point index, and OnInit resolves it to a Point, so the index must be passed before init
 * to have any effect. The selection listener is held from show begin to hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.SingleSelection
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial;

    public class SingleSelectionScreen : TutorialScreenBase
    {
        private Point point;
        private int houseIndex = -1;

        public void OnParametersPass(int houseIndex)
        {
            this.houseIndex = houseIndex;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.point = Battle.current.gameplay.GetPoint(this.houseIndex);
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.point = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.input.onPointSelected.AddListener(this.OnSelection);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.input.onPointSelected.RemoveListener(this.OnSelection);
        }

        private void OnSelection(Point point)
        {
            // If no point was stored, any selection completes; otherwise only the matching point
            // does.
            if (this.point == null || this.point == point)
            {
                this.Complete();
            }
        }
    }
}
