/*
 * Gives the confirmation screen three ways to end its flow function through
 * WindowSystem.CallFunction: return at once, start Hide and return in the same call, or return
 * only from Hide's completion callback. Reusable is passed straight through and defaults to false.
 */
namespace BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure
{
    using UnityEngine.UI.Windows;

    public class AreYouSureScreenBase : AreYouSureFunctionContainer
    {
        #region FUNCTIONS
        //FUNC
        public void FlowFunctionReturn(bool reusable = false)
        {
            WindowSystem.CallFunction(this, reusable);
        }

        public void FlowHideFunctionReturn(bool reusable = false)
        {
            Hide();
            WindowSystem.CallFunction(this, reusable);
        }

        public void FlowWaitHideFunctionReturn(bool reusable = false)
        {
            Hide(() =>
            {
                WindowSystem.CallFunction(this, reusable);
            });
        }
        #endregion

    }
}
