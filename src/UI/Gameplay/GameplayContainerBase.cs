using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay
{
    /// <inheritdoc cref="Container" />
    public class GameplayContainerBase : Container
    {

    }
}
