/*
 * Declares no members; it only derives from GameplayTutorialContainer.
 */
namespace BRINOLIO.UI.GameplayTutorial.Skills
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;

    public class SkillsScreenBase : GameplayTutorialContainer
    {
    }
}
