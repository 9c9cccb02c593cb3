/*
 * Empty MenuContainer subclass used as the base of the replays tab screen.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.ReplaysTab {
    public class ReplaysTabScreenBase : MenuContainer {
    }

}
