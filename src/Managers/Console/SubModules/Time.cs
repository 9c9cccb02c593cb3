/*
 * Admin-only console commands that read and set Unity's Time.timeScale, the factor that scales
 * game time.
 */
using System;
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    [AccessLevel(AccessGroup.Admin)]
    public class Time : SubModuleBase
    {
        [Executable]
        [Help("Set current game time")]
        public string Set(float time)
        {
            // A value of 0 pauses scaled time and 1 is normal speed; 2, for example, runs it twice
            // as fast.
            UnityEngine.Time.timeScale = time;
            return string.Empty;
        }

        [Executable]
        [Help("Prints current game time")]
        public string Get()
        {
            this.screen.AddLine("Current: " + UnityEngine.Time.timeScale.ToString());
            return string.Empty;
        }
    }
}
