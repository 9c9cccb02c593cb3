/*
 * Declares two empty container classes that form the base chain for menu screens.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu
{
    public class MenuContainer : MenuContainerBase
    {
    }

    public class MenuContainerBase : Container
    {
    }
}
