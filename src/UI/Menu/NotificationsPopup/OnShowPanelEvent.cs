/*
 * Marker event raised by ShowPanel when the notifications panel opens.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Menu.NotificationsPopup {
    
    public class OnShowPanelEvent : IOnShowPanel, IManualEvent { }

}
