using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Other.UserInfo {

    /// <summary>
    /// Empty layout window type. UserInfoScreen adds all the behaviour.
    /// </summary>
    public class UserInfoScreenBase : LayoutWindowType { public UserInfoScreenBase() { } }

}
