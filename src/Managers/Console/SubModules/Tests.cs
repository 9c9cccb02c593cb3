/*
 * Admin-only console module, aliased as t, that groups the test commands from the TestsImpl
 * namespace under one entry and tracks the test that is running. GetMethods merges those modules'
 * commands with its own, and GetModuleForMethod routes a chosen method back to the module that
 * declares it. TestBase gives each test a lifecycle. DoRun registers the test in the static
 * current slot and clears its recorded exceptions, and End logs the results, called either by the
 * test itself or by DoStop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRINOLIO.Database;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.UI.Mobile.MainMenu;
using UnityEngine.UI.Windows;
using BRINOLIO.UI.Mobile.Campaign.Victory;
using BRINOLIO.Menu;
using BRINOLIO.Menu.CampaignTab;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.UI.Gameplay;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;
using ME;
using BRINOLIO.UI.BattlePreparing.Waiting;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("t")]
    [AccessLevel(AccessGroup.Admin)]
    public class Tests : SubModuleBase
    {
        /// <summary>
        /// Holds the test most recently started by DoRun. Stop reads it and DoStop clears it, so
        /// only that one test can be stopped from the console.
        /// </summary>
        private static TestBase current = null;

        public abstract class TestBase : SubModuleBase
        {
            /// <summary>
            /// DoStop sets this flag so a running test can check it and stop scheduling further
            /// work.
            /// </summary>
            protected bool stopped = false;
            protected abstract void Stop();
            private List<Exception> exceptions = new List<Exception>();

            public void RegisterException(Exception ex)
            {
                this.exceptions.Add(ex);
            }

            public void DoRun()
            {
                this.stopped = false;
                Tests.current = this;
                UnityEngine.Debug.Log(string.Format("Run test: {0}", Tests.current.GetType().Name));
                this.exceptions.Clear();
            }

            public void DoStop()
            {
                this.stopped = true;
                this.Stop();
                this.End();
                Tests.current = null;
            }

            protected void End()
            {
                // The test name is read from Tests.current, so End needs current to still be set;
                // DoStop calls End before clearing it.
                UnityEngine.Debug.Log(string.Format("Test completed: {0}", Tests.current.GetType().Name));
                UnityEngine.Debug.Log(string.Format("Errors found: {0}", this.exceptions.Count));
                foreach (var ex in this.exceptions)
                {
                    UnityEngine.Debug.Log(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                }
            }
        }

        public Tests()
        {}

        private Dictionary<string, SubModuleBase> GetModules()
        {
            var nsFilter = "BRINOLIO.Managers.Console.SubModules.TestsImpl";
            return ConsoleManager.GetModules(nsFilter);
        }

        public override SubModuleBase GetModuleForMethod(MethodInfo methodInfo)
        {
            var modules = this.GetModules();
            foreach (var kv in modules)
            {
                var module = kv.Value;
                var methods = ConsoleManager.GetModuleMethods(module);
                // A method declared by a test module is executed on that module's instance rather
                // than on this one.
                if (methods.Contains(methodInfo) == true)
                {
                    return module;
                }
            }

            // A method not found in any test module, such as Stop, belongs to this module.
            return this;
        }

        public override List<MethodInfo> GetMethods()
        {
            var result = new List<MethodInfo>();
            var modules = this.GetModules();
            foreach (var kv in modules)
            {
                var module = kv.Value;
                var methods = ConsoleManager.GetModuleMethods(module);
                // Before each test module's commands are merged, its method named help, in any
                // letter case, is left out.
                result.AddRange(methods.Where(x => x.Name.ToLower() != "help"));
            }

            result.AddRange(base.GetMethods());

            return result;
        }

        [Executable]
        [Help("Stop current test")]
        public void Stop()
        {
            // When no test is running, only a warning is logged.
            if (Tests.current != null)
            {
                Tests.current.DoStop();
            }
            else
            {
                Debug.LogWarning("No test found");
            }
        }
    }
}
