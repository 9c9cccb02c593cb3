/*
 * Carousel filled from a fixed array of components at init, in array order: each becomes the
 * source for one added item, which then copies that component's transform.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components {

    using UnityEngine.Extensions;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;

    public class CarouselComponent : UnityEngine.UI.Windows.Components.CarouselComponent {

        public WindowComponent[] components;

        public override void OnInit() {

            base.OnInit();

            for (int i = 0; i < this.components.Length; ++i) {

                this.source = this.components[i];
                var item = this.AddItem<WindowComponent>(true);
                item.SetTransformAs(source);

            }

        }

    }
}
