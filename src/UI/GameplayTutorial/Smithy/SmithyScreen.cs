/*
 * A tutorial screen that completes when a point is captured, optionally only a given point and
 * only one whose base module has a given type. The point is resolved from houseIndex at init and
 * cleared at deinit. The onPointCatched listener is active from show begin to hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.Smithy
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;
    using BRINOLIO.UI.GameplayTutorial;

    public class SmithyScreen : TutorialScreenBase
    {
        private Point point;
        private int houseIndex = -1;
        public PointInfo.Type type = PointInfo.Type.None;

        public void OnParametersPass(int houseIndex, PointInfo.Type type = PointInfo.Type.None)
        {
            this.houseIndex = houseIndex;
            this.type = type;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.point = Battle.current.gameplay.GetPoint(this.houseIndex);
            // Init replaces any type set earlier with Smithy, including a type passed through
            // OnParametersPass before init.
            this.type = PointInfo.Type.Smithy;
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.point = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            Battle.current.gameplay.onPointCatched.AddListener(this.OnCatched);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.gameplay.onPointCatched.RemoveListener(this.OnCatched);
        }

        private void OnCatched(Player oldOwner, Point point)
        {
            if (this.point == null || this.point == point)
            {
                // Type None accepts any captured point. Otherwise the point's info is cast to
                // PointInfo, and its base module type must match.
                if (this.type == PointInfo.Type.None || this.type == (point.info as PointInfo).baseModule.type)
                {
                    this.Complete();
                }
            }
        }
    }
}
