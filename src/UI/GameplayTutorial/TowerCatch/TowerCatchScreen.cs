/*
 * A tutorial screen that completes when a point changes owner, optionally only a given point and
 * only when it is taken from a given previous owner. The point and owner are set at init and
 * cleared at deinit. The capture listener is held from show begin to hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.TowerCatch
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;
    using BRINOLIO.UI.GameplayTutorial;

    public class TowerCatchScreen : TutorialScreenBase
    {
        private Point point;
        private int houseIndex = -1;
        private Player oldOwner;

        public void OnParametersPass(int houseIndex, Player oldOwner = null)
        {
            this.houseIndex = houseIndex;
            this.oldOwner = oldOwner;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.point = Battle.current.gameplay.GetPoint(this.houseIndex);
            // Init sets the expected previous owner to the neutral player, replacing any oldOwner
            // passed earlier, so by default only captures from neutral complete.
            this.oldOwner = Battle.current.players.neutral;
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.point = null;
            this.oldOwner = null;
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
                // Both checks must pass; a null field makes its own check accept anything.
                if (this.oldOwner == null || this.oldOwner == oldOwner)
                {
                    this.Complete();
                }
            }
        }
    }
}
