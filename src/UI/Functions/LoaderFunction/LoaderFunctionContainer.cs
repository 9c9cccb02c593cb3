/*
 * Empty class that places the loader screen under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.LoaderFunction
{
    using UnityEngine.UI.Windows;

    public class LoaderFunctionContainer : LoaderFunctionContainerBase
    {
        
    }
}
