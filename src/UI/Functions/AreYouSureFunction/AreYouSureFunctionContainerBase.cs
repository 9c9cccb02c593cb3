/*
 * Empty base between the confirmation container and FunctionsContainer; its visuals region
 * declares nothing.
 */
namespace BRINOLIO.UI.Functions.AreYouSureFunction
{
    using UnityEngine.UI.Windows;

    public class AreYouSureFunctionContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
