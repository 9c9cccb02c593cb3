/*
 * On show, sends count units from each listed source point to one target point, looking up every
 * point by index through the battle's gameplay.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;

    public class MoveUnits : WindowModule
    {
        public int[] fromPoints;
        public int toPoint;
        public int count;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            var gameplay = Battle.current.gameplay;

            var toPointInfo = gameplay.GetPointInfo(this.toPoint);
            // The same count is passed for every source, and an empty fromPoints sends nothing.
            for (int i = 0; i < this.fromPoints.Length; i++)
            {
                var fromPointInfo = gameplay.GetPointInfo(this.fromPoints[i]);

                fromPointInfo.Go(toPointInfo, this.count);
            }
        }
    }
}
