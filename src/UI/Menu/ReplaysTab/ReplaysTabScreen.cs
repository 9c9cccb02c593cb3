/*
 * Replays tab screen; it adds nothing to its empty MenuContainer-derived base.
 */
using BRINOLIO.ServerApi;


using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Managers.Replays;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.UI.Menu.ReplaysTab {
    public class ReplaysTabScreen : ReplaysTabScreenBase {
    }

}
