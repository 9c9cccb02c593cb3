/*
 * Empty class that places the confirmation screen under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.AreYouSureFunction
{
    using UnityEngine.UI.Windows;

    public class AreYouSureFunctionContainer : AreYouSureFunctionContainerBase
    {
        
    }
}
