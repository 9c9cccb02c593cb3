/*
 * Declares no members; it only derives from GameplayTutorialContainer.
 */
namespace BRINOLIO.UI.GameplayTutorial.SkillsEnergy
{
    using UnityEngine.UI.Windows;

    public class SkillsEnergyScreenBase : GameplayTutorialContainer
    {
    }
}
