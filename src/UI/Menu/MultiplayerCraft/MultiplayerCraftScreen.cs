/*
 * Declares an empty multiplayer craft screen and its empty base, both menu containers.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.MultiplayerCraft
{
    public class MultiplayerCraftScreen : MultiplayerCraftScreenBase
    {
    }

    public class MultiplayerCraftScreenBase : MenuContainer
    {
    }
}
