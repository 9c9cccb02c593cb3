/*
 * Admin console commands that show a video ad for a placement name and report a fixed state line.
 * Finish, failure and skip callbacks each write one line to the Unity log, not to the console
 * screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Ads;

namespace BRINOLIO.Managers.Console.SubModules
{
    [AccessLevel(AccessGroup.Admin)]
    public class Ads : SubModuleBase
    {
        [Executable, Help("Show video ad")]
        public string Show()
        {
            // With no name given, the "rewardedVideo" placement is used; the three handlers below
            // receive the outcome.
            UnityEngine.UI.Windows.Plugins.Ads.Ads.Show("rewardedVideo", null, this.OnFinish, this.OnFailed, this.OnSkip);
            return string.Empty;
        }

        [Executable, Help("Show video ad")]
        public string Show(string name)
        {
            UnityEngine.UI.Windows.Plugins.Ads.Ads.Show(name, null, this.OnFinish, this.OnFailed, this.OnSkip);
            return string.Empty;
        }

        [Executable, Help("State")]
        public string State()
        {
            // Always logs false; no ad service is queried.
            Debug.Log("Supported: " + false);
            
            return string.Empty;
        }

        private void OnFinish()
        {
            Debug.Log("Finished");
        }

        private void OnFailed()
        {
            Debug.Log("Failed");
        }

        private void OnSkip()
        {
            Debug.Log("Skipped");
        }
    }
}
