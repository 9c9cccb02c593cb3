/*
 * Return helpers for the input prompt. FlowFunctionReturn calls WindowSystem.CallFunction
 * directly, FlowHideFunctionReturn starts Hide and then calls it, and FlowWaitHideFunctionReturn
 * calls it only when Hide finishes. The prompt's OK path uses the second.
 */
namespace BRINOLIO.UI.Functions.InputFieldFunction.InputField
{
    using UnityEngine.UI.Windows;

    public class InputFieldScreenBase : InputFieldFunctionContainer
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
