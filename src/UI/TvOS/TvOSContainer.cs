using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.TvOS
{
    /// <summary>
    /// Common base type for the TV and console pad screens. The offline guard lets every screen
    /// of this family open, whatever its offline flags.
    /// </summary>
    public class TvOSContainer : TvOSContainerBase
    {
    }

    public class TvOSContainerBase : Container
    {
    }
}
