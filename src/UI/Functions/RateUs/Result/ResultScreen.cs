/*
 * Ends the rating flow: once shown, it hides itself and returns the flow function.
 */
namespace BRINOLIO.UI.Functions.RateUs.Result
{
    using UnityEngine.UI.Windows;

    public class ResultScreen : ResultScreenBase
    {
        
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            this.FlowHideFunctionReturn(reusable: false);
        }
    }
}
