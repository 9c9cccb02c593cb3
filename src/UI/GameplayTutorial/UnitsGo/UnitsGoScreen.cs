/*
 * A tutorial screen that completes when units are moved from a given source point to a given
 * target point. Both points are resolved from house indices at init and cleared at deinit. The
 * onMoveUnits listener is held from show begin to hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.UnitsGo
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using System.Collections.Generic;
    using System.Linq;
    using BRINOLIO.UI.GameplayTutorial;

    public class UnitsGoScreen : TutorialScreenBase
    {
        private Point fromPoint;
        private Point toPoint;
        private int fromHouseIndex = -1;
        private int toHouseIndex = -1;

        public void OnParametersPass(int fromHouseIndex, int toHouseIndex)
        {
            this.fromHouseIndex = fromHouseIndex;
            this.toHouseIndex = toHouseIndex;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.fromPoint = Battle.current.gameplay.GetPoint(this.fromHouseIndex);
            this.toPoint = Battle.current.gameplay.GetPoint(this.toHouseIndex);
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.fromPoint = null;
            this.toPoint = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.gameplay.onMoveUnits.AddListener(this.OnMoveUnits);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.gameplay.onMoveUnits.RemoveListener(this.OnMoveUnits);
        }

        private void OnMoveUnits(IEnumerable<Point> fromPoints, Point toPoint)
        {
            // The check passes when neither point is set, so any move counts. It also passes when
            // the moved sources include fromPoint and the target equals toPoint.
            if ((this.fromPoint == null && this.toPoint == null)
                || (fromPoints.Contains(this.fromPoint) && this.toPoint == toPoint))
            {
                // A move from a single point to itself is ignored; for example, sources {A} with
                // target A do not complete.
                if (fromPoints.Count() == 1 && fromPoints.Contains(toPoint))
                    return;

                this.Complete();
            }
        }
    }
}
