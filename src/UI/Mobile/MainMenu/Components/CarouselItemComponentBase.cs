/*
 * Base for carousel pages: implements the selection callbacks as empty virtual methods that
 * subclasses may override.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;

    public abstract class CarouselItemComponentBase : WindowComponent, ICarouselItemSelectable {

        public virtual void OnElementSelected(int index) {}
        public virtual void OnElementDeselected(int index) {}

    }
}
