/*
 * Declares no members; it only derives from GameplayTutorialContainer.
 */
namespace BRINOLIO.UI.GameplayTutorial.SingleSelection
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;

    public class SingleSelectionScreenBase : GameplayTutorialContainer
    {
    }
}
