/*
 * Return helpers for the loader: call WindowSystem.CallFunction now, right after starting Hide, or
 * inside Hide's completion callback. LoaderScreen.Close uses the hide-then-return form with
 * reusable false.
 */
namespace BRINOLIO.UI.Functions.LoaderFunction.Loader
{
    using UnityEngine.UI.Windows;

    public class LoaderScreenBase : LoaderFunctionContainer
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
