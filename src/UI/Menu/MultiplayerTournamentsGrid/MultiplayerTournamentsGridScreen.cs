/*
 * Declares an empty screen and its base, neither adding anything to MenuContainer, so all
 * behaviour comes from the inherited container.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.Events;

namespace BRINOLIO.UI.Menu.MultiplayerTournamentsGrid
{
    public class MultiplayerTournamentsGridScreen : MultiplayerTournamentsGridScreenBase
    {
    }

    public class MultiplayerTournamentsGridScreenBase : MenuContainer
    {
    }
}
