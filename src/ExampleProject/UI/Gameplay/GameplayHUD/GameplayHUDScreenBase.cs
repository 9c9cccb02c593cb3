using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Gameplay.GameplayHUD {

    /// <summary>
    /// Empty layout window type. GameplayHUDScreen adds all the behaviour.
    /// </summary>
    public class GameplayHUDScreenBase : LayoutWindowType { public GameplayHUDScreenBase() { } }

}
