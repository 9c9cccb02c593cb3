/*
 * An empty class that adds no members to GameplayContainer.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay.GameplayBackground
{
    public class GameplayBackgroundScreenBase : GameplayContainer
    {

    }
}
