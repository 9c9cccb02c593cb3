/*
 * Empty class that places the input prompt under the shared functions container.
 */
namespace BRINOLIO.UI.Functions.InputFieldFunction
{
    using UnityEngine.UI.Windows;

    public class InputFieldFunctionContainer : InputFieldFunctionContainerBase
    {
        
    }
}
