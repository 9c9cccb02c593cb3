/*
 * Return helpers for the disconnect notice, each ending in WindowSystem.CallFunction: immediately,
 * right after Hide is started, or once Hide reports completion. Reusable is passed straight
 * through and defaults to false.
 */
namespace BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect
{
    using UnityEngine.UI.Windows;

    public class OnDisconnectScreenBase : OnDisconnectFunctionContainer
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
