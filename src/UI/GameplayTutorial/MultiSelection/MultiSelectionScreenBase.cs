/*
 * Declares no members; it only derives from GameplayTutorialContainer.
 */
namespace BRINOLIO.UI.GameplayTutorial.MultiSelection
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.UI.GameplayTutorial.SingleSelection;

    public class MultiSelectionScreenBase : GameplayTutorialContainer
    {
    }
}
