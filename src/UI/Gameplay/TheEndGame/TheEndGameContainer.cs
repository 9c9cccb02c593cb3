/*
 * Empty game end container that takes all its behavior from its base.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.WindowSystemBackend;

namespace BRINOLIO.UI.Gameplay.TheEndGame {
    public class TheEndGameContainer : TheEndGameContainerBase {
        
    }

}
