/*
 * Admin console commands, under the alias "ai6", that control the AI6 worker through static flags:
 * switch it on or off, or stop its automatic runs and queue a set number of manual runs.
 */
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("ai6")]
    [AccessLevel(AccessGroup.Admin)]
    public class AI6Console : SubModuleBase
    {
        [Executable, Help("Enable/disable worker")]
        public string Worker(bool enabled)
        {
            // The flag is stored inverted, so Worker(true) clears workerDisabled.
            BRINOLIO.Gameplay.Modules.AI.Impl.AI6.AI6.workerDisabled = !enabled;
            return "AI6 Worker " + (enabled == false ? "disabled" : "enabled");
        }

        [Executable, Help("Disable worker and execute it only once")]
        public string Work()
        {
            return this.Work(1);
        }

        [Executable, Help("Disable worker and execute it only once")]
        public string Work(int times)
        {
            // Automatic runs are disabled first, so only the queued count runs; Work() passes 1.
            BRINOLIO.Gameplay.Modules.AI.Impl.AI6.AI6.workerDisabled = true;
            BRINOLIO.Gameplay.Modules.AI.Impl.AI6.AI6.workerManualRunCount = times;
            return string.Format("AI6 Worker will be executed [{0}] time(s)", times);
        }
    }
}
