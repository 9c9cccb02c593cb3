/*
 * Gives the info screen three ways to return its flow function through WindowSystem.CallFunction:
 * at once, right after starting Hide, or from Hide's completion callback. Reusable is passed
 * through and defaults to false.
 */
namespace BRINOLIO.UI.Functions.InfoFunction.Info
{
    using UnityEngine.UI.Windows;

    public class InfoScreenBase : InfoFunctionContainer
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
