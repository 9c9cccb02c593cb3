namespace BRINOLIO.UI.TvOS.Single {
    using UnityEngine.UI.Windows;

    /// <summary>
    /// Common base type for the single-player (campaign) screens of the TV family.
    /// </summary>
    public class SingleContainer : SingleContainerBase {
    }

    public class SingleContainerBase : TvOSContainer {
    }
}
