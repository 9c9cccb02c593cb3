using UnityEngine;

namespace BRINOLIO.Database {
    /// <summary>
    /// A race as the race-changed components see it: sent as a manual event when the chosen hero
    /// changes, and read for the colour the UI is tinted with.
    /// </summary>
    public interface IRaceInfo {

        Color GetUIColor();

    }
}
