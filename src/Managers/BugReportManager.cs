/*
 * Records named loading steps into PlayerPrefs as the game loads and reports them through
 * analytics on a later launch. Awake reads the steps saved by the previous session into memory and
 * then resets the persisted counter. SendProgress, run from InitializeAfterAuth, sends that
 * snapshot. The static SendProgress(string) overload writes each new step for the current session.
 * Separately, Initialize subscribes to Unity's log stream and sends one bug report for each
 * distinct exception text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Analytics;

#pragma warning disable 0649

namespace BRINOLIO.Managers
{
    public class BugReportManager : BaseManager<BugReportManager>
    {
        private string preparedDataDate;
        private string[] preparedData;
        /// <summary>
        /// Shared step counter for the static SendProgress overload. It is incremented before
        /// writing, so step keys start at 1.
        /// </summary>
        private static int progressIteration;

        public BugReportManager()
        {
        }

        public void Awake()
        {
            this.PrepareSendingData();
        }
        
        /// <summary>
        /// MD5 keys of reports already sent this session. A repeated exception with the same
        /// message and stack trace is reported once.
        /// </summary>
        private List<string> sentList = new List<string>();

        public override IEnumerator Initialize(Action callback)
        {
            Application.logMessageReceived += OnReceiveMessage;
            
            return base.Initialize(callback);
        }
        
        public override IEnumerator InitializeAfterAuth(Action callback)
        {
            this.SendProgress();
            
            return base.InitializeAfterAuth(callback);
        }

        public void OnReceiveMessage(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception || condition.StartsWith("RunSafe Exception"))
            {
                var description = string.Format ("{0}\n{1}", condition, stackTrace);
                var key = MathEncrypt.Md5(description);
                if (!sentList.Contains(key))
                {
                    sentList.Add(key);
                    UnityEngine.UI.Windows.Plugins.Analytics.Analytics.SendBugReport(description, ProductInfo.VERSION.ToString());
                }
            }
        }
        
        void PrepareSendingData()
        {
            this.preparedData = null;

            // A missing key reads as 0, so nothing is prepared on a first launch.
            var progressIterationCount = PlayerPrefs.GetInt("Temp.LoadingProgressCount", 0);
            if (progressIterationCount > 0)
            {
                var list = new List<string>();
                // Reads keys 1 to count inclusive. For example, a count of 3 reads steps .1, .2
                // and .3 in order.
                for (int i = 1; i < progressIterationCount + 1; i++)
                {
                    var element = PlayerPrefs.GetString(string.Format("Temp.LoadingProgress.{0}", i));
                    list.Add(element);
                }

                this.preparedData = list.ToArray();
                this.preparedDataDate = PlayerPrefs.GetString("Temp.LoadingProgressDate");
            }
            
            // Runs after reading so this session numbers its steps from 1 again. Older step
            // strings above the new count stay stored but are never read.
            ResetProgress();
        }
        
        private void SendProgress()
        {
            if (this.preparedData != null && this.preparedData.Length > 0)
            {
                UnityEngine.UI.Windows.Plugins.Analytics.Analytics.SendLoadingProgress(string.Join("\n", this.preparedData), this.preparedDataDate, ProductInfo.VERSION.ToString());
            }

            // Cleared so the snapshot is sent at most once per instance.
            this.preparedData = null;
        }

        public static void ResetProgress()
        {
            progressIteration = 0;

            PlayerPrefs.SetInt("Temp.LoadingProgressCount", progressIteration);
        }

        public static void SendProgress(string iterationName)
        {
            progressIteration++;
            
            // Overwritten on every step, so it holds the UTC time of the latest recorded step.
            PlayerPrefs.SetString("Temp.LoadingProgressDate", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:sszzz"));
            PlayerPrefs.SetString(string.Format("Temp.LoadingProgress.{0}", progressIteration), iterationName);
            PlayerPrefs.SetInt("Temp.LoadingProgressCount", progressIteration);
            
            Debug.Log(string.Format("SendProgress: {0}", iterationName));
        }
    }
}
