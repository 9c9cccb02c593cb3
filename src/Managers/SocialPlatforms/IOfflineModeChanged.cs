/*
 * A manual event whose payload is whether offline mode is on.
 */
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IOfflineModeChanged : IManualEvent {
        
        bool offlineMode { get; }

    } // IOfflineModeChanged

}
