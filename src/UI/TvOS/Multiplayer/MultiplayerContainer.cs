/*
 * Declares a multiplayer container that adds nothing to its base class.
 */
namespace BRINOLIO.UI.TvOS.Multiplayer {
    using UnityEngine;
    using UnityEngine.UI.Windows;

    public class MultiplayerContainer : MultiplayerContainerBase {
    }
}
