/*
 * Empty base between the disconnect container and FunctionsContainer; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions.OnDisconnectFunction
{
    using UnityEngine.UI.Windows;

    public class OnDisconnectFunctionContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
