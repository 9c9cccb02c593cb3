/*
 * Declares an empty class deriving from TvOSContainer, adding no members or behaviour.
 */
namespace BRINOLIO.UI.TvOS.Multiplayer {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Types;
    using UnityEngine.UI.Windows.Modules;

    public class MultiplayerContainerBase : TvOSContainer {}
}
