/*
 * Marker event raised by HidePanel when the notifications panel closes.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.NotificationsPopup {
    
    public class OnHidePanelEvent : IOnHidePanel, IManualEvent { }
    
}
