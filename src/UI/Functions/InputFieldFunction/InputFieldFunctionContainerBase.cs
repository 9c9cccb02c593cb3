/*
 * Empty base between the input container and FunctionsContainer; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions.InputFieldFunction
{
    using UnityEngine.UI.Windows;

    public class InputFieldFunctionContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
