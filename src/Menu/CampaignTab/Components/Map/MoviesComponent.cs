/*
 * Carousel of movie items with no behaviour of its own.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.CampaignTab.Components.Map {
    public class MoviesComponent : CarouselComponent {

    }
}
