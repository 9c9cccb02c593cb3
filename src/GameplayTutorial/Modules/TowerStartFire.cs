/*
 * Completes the owning tutorial screen whenever the battle's towers raise onFire. The handler is
 * attached at init and detached at deinit; the detach is skipped when no battle is current.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial;

    public class TowerStartFire : WindowModule
    {
        public override void OnInit()
        {
            base.OnInit();

            Battle.current.towers.onFire += this.OnAction;
        }

        public override void OnDeinit(System.Action callback)
        {
            if (Battle.current != null)
                Battle.current.towers.onFire -= this.OnAction;

            base.OnDeinit(callback);
        }

        public void OnAction()
        {
            this.GetWindow<TutorialScreenBase>().Complete();
        }
    }
}
