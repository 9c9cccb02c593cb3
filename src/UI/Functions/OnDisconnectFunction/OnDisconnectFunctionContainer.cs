/*
 * Empty class that places the disconnect notice under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.OnDisconnectFunction
{
    using UnityEngine.UI.Windows;

    public class OnDisconnectFunctionContainer : OnDisconnectFunctionContainerBase
    {
        
    }
}
