/*
 * End-of-game screen with three ways to hand control back to the flow through
 * WindowSystem.CallFunction: call at once, start hiding and call at once, or call only after
 * hiding finishes. Each method passes reusable through unchanged.
 */
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using BRINOLIO.UI.Gameplay.TheEndGameStatistic;

namespace BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd
{
    public class TheEndScreenBase : TheEndGameStatisticContainer
    {
        public void FlowFunctionReturn(bool reusable = false)
        {

            WindowSystem.CallFunction(this, reusable: reusable);

        }

        public void FlowHideFunctionReturn(bool reusable = false)
        {

            this.Hide();
            WindowSystem.CallFunction(this, reusable: reusable);

        }

        public void FlowWaitHideFunctionReturn(bool reusable = false)
        {

            this.Hide(() =>
            {

                WindowSystem.CallFunction(this, reusable: reusable);

            });

        }

    }
}
