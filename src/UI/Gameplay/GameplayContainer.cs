using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay
{
    /// <inheritdoc cref="GameplayContainerBase" />
    public class GameplayContainer : GameplayContainerBase
    {

    }
}
