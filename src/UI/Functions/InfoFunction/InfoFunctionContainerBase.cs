/*
 * Empty base between the info container and FunctionsContainer; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions.InfoFunction
{
    using UnityEngine.UI.Windows;

    public class InfoFunctionContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
