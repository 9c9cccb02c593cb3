/*
 * Declares two route types, each passing the function window and the index it reports to the base
 * WindowRoutes; the flow helpers build one when a registered function callback fires and pass it
 * to onFunctionEnds.
 */
namespace BRINOLIO.UI.Menu.MultiplayerCustomTabHero
{
    public partial class MultiplayerCustomTabHeroScreenBase : MenuContainer
    {
        public class FlowFunctionAreYouSureFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            public FlowFunctionAreYouSureFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, System.Int32 index) : base(window, index)
            {
            }
        }
        
        public class FlowFunctionInfoFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
        {
            public FlowFunctionInfoFunctionRoutes(UnityEngine.UI.Windows.IFunctionIteration window, System.Int32 index) : base(window, index)
            {
            }
        }
    }
}
