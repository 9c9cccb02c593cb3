/*
 * Completes the tutorial screen when the HUD building menu is shown or hidden, depending on
 * actionType. On show, the listener is attached to one HUD event only. On hide, it is detached
 * from both events, so changing actionType between shows leaves no listener behind.
 */
namespace BRINOLIO.GameplayTutorial.Modules
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Gameplay;
    using BRINOLIO.UI.GameplayTutorial;
    using BRINOLIO.UI.GameplayTutorial.Skills;
    using BRINOLIO.Gameplay.Modules.Gameplay;

    public class CloseByUpgradeMenu : WindowModule
    {
        public enum ActionType
        {
            Shown,
            Closed
        }

        public ActionType actionType = ActionType.Shown;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // The handler ignores the menu argument it is given, so any building menu counts.
            switch (this.actionType)
            {
                case ActionType.Shown:
                    Battle.current.GetRoot().hudScreen.onBuildingMenuShown.AddListener(this.OnBuildingMenuActionComplete);
                    break;
                case ActionType.Closed:
                    Battle.current.GetRoot().hudScreen.onBuildingMenuHidden.AddListener(this.OnBuildingMenuActionComplete);
                    break;
            }
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();

            // UnityEvent allows removing a listener that was never added, so detaching from the
            // unsubscribed event is harmless.
            Battle.current.GetRoot().hudScreen.onBuildingMenuShown.RemoveListener(this.OnBuildingMenuActionComplete);
            Battle.current.GetRoot().hudScreen.onBuildingMenuHidden.RemoveListener(this.OnBuildingMenuActionComplete);
        }

        private void OnBuildingMenuActionComplete(UI.Gameplay.HUD.BuildingMenuComponent buildingMenu)
        {
            this.OnMenuOppened();
        }

        private void OnMenuOppened()
        {
            this.GetWindow<UI.GameplayTutorial.TutorialScreenBase>().Complete();
        }
    }
}
