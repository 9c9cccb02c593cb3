/*
 * Empty base between the loader container and FunctionsContainer; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions.LoaderFunction
{
    using UnityEngine.UI.Windows;

    public class LoaderFunctionContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
