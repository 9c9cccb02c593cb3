/*
 * Empty class that places the rating screens under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.RateUs
{
    using UnityEngine.UI.Windows;

    public class RateUsContainer : RateUsContainerBase
    {
        
    }
}
