/*
 * Empty base class that places the game end container under GameplayContainer.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Gameplay.TheEndGame {
    public class TheEndGameContainerBase : GameplayContainer {

    }

}
