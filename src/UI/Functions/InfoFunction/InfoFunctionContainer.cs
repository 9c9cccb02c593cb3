/*
 * Empty class that places the info screen under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.InfoFunction
{
    using UnityEngine.UI.Windows;

    public class InfoFunctionContainer : InfoFunctionContainerBase
    {
        
    }
}
