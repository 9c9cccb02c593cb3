/*
 * Empty Container subclass at the root of the function screens; its visuals region declares
 * nothing.
 */
namespace BRINOLIO.UI.Functions
{
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;

    public class FunctionsContainerBase : Container
    {
        #region VISUALS

        //VISUAL REFERENCES
        //END

        #endregion

    }
}
