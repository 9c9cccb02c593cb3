/*
 * On show, calls StopUpgrade(true) on the base module of every point whose index is listed in
 * points, looking each point up through the battle's gameplay.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;

    public class StopUpgrade : WindowModule
    {
        public int[] points;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            PointInfo pointInfo;
            var gameplay = Battle.current.gameplay;

            for (int i = 0; i < this.points.Length; i++)
            {
                pointInfo = gameplay.GetPointInfo(points[i]);
                pointInfo.baseModule.StopUpgrade(true);
            }
        }
    }
}
