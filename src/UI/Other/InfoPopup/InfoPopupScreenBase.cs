/*
 * Empty container type that InfoPopupScreen derives from.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Other.InfoPopup
{
    public class InfoPopupScreenBase : Container
    {
        
    }
}
