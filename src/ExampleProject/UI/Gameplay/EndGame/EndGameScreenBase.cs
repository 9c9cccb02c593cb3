using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Gameplay.EndGame {

    /// <summary>
    /// Empty layout window type. EndGameScreen adds all the behaviour.
    /// </summary>
    public class EndGameScreenBase : LayoutWindowType { public EndGameScreenBase() { } }

}
