/*
 * Friends popup screen whose only member is an empty constructor; all its behavior comes from its
 * base menu container.
 */
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.FriendsPopup {
    public class FriendsPopupScreen : FriendsPopupScreenBase {
        
        public FriendsPopupScreen() {}

    }

}
