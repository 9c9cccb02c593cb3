/*
 * Empty class that each function container base here derives from, adding nothing to
 * FunctionsContainerBase.
 */
namespace BRINOLIO.UI.Functions
{
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Modules;

    public class FunctionsContainer : FunctionsContainerBase
    {
        
    }
}
