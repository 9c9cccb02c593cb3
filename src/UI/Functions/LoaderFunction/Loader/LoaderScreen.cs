/*
 * Loader window whose Close hides it and returns its flow function in one call, as non-reusable.
 */
namespace BRINOLIO.UI.Functions.LoaderFunction.Loader
{
    using UnityEngine.UI.Windows;

    public class LoaderScreen : LoaderScreenBase
    {
        public void Close()
        {
            this.FlowHideFunctionReturn(false);
        }
    }
}
