/*
 * Empty base between the rating container and FunctionsContainer; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions.RateUs
{
    using UnityEngine.UI.Windows;

    public class RateUsContainerBase : FunctionsContainer
    {
        #region VISUALS
        //VISUAL COMPONENTS
        //END
        #endregion

    }
}
