/*
 * Tab content that is notified when its tab is selected or deselected.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components {
    public interface ITabComponent {

        void OnSelect();
        void OnDeselect();

    } // ITabComponent

}
