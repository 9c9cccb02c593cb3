using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A player's command line run as stubs/Player runs it: the command, then its frames (what it left for the next frame runs first in each).</summary>
    public static class PlayerRun
    {
        public static void Do(global::Player.Commands player, string line)
        {
            var frames = Mathf.Max(1, player.Execute(line, 5));
            for (int i = 0; i < frames; ++i)
            {
                EngineLoop.Step(GameHarness.Step);
                player.RunPending();
                Thread.Sleep(1);
            }
        }
    }
}
