/*
 * Declares no members; it only derives from GameplayTutorialContainer.
 */
namespace BRINOLIO.UI.GameplayTutorial.Result
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;

    public class ResultScreenBase : GameplayTutorialContainer
    {
    }
}
