/*
 * Event object carrying a new offline-mode state, fixed when the object is constructed and read
 * back through offlineMode.
 */
using UnityEngine.UI.Windows;


namespace BRINOLIO.Managers.SocialPlatforms
{
    public class OfflineModeChanged : IOfflineModeChanged, IManualEvent
    {
        public OfflineModeChanged(bool state)
        {
            this.offlineMode = state;
        }

        public bool offlineMode { get; private set; }
    }
}
