/*
 * Console diagnostics, open to all access groups, for memory and event tracking. One group of
 * commands lists or clears registered event listeners (debug actions, window input events, local
 * profile callbacks). Another forces a full collection and waits for finalizers before querying
 * WeakReferenceInfo, so objects that are already unreachable are not counted. The rest run
 * targeted collections, unload unused assets, count tweens, and print managed memory against the
 * previous Memory call.
 */
using BRINOLIO.Managers.SocialPlatforms;
using ME;
using ME.Events;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers.Console.SubModules
{
    [AccessLevel(AccessGroup.All)]
    public class GC : SubModuleBase
    {
        /// <summary>
        /// Managed memory size from the last Memory call; zero means no earlier reading, so no
        /// delta is shown.
        /// </summary>
        long lastMemorySize;

        [Executable, Help("Clear all events")]
        public string ClearEvents()
        {
            // Drops the local profile's callbacks, then the listeners on all three window input
            // events.
            var localProfile = SocialUtils.GetActive().GetLocalProfileForEdit();
            localProfile.RemoveCallbacks();

            WindowSystemInput.onPointerUp.RemoveAllListeners();
            WindowSystemInput.onPointerDown.RemoveAllListeners();
            WindowSystemInput.onAnyKeyDown.RemoveAllListeners();

            return string.Empty;
        }

        [Executable, Help("List all events")]
        public string Events()
        {
            Debug.LogWarning("Actions:");
            var allActions = SimpleEventDebug.GetActions();
            foreach (var item in allActions)
            {
                // Each entry is checked for a null action, then a null method, before the method
                // name and target are read.
                if (item.action == null) {
                    Debug.Log($"	Action is Null");
                } else if (item.action.Method == null) {
                    // Passing the target as a Unity Object lets the log entry point to it when it
                    // is one; other targets give null.
                    Debug.Log($"	Method is Null :: {item.action.Target}", item.action.Target as Object);
                } else {
                    Debug.Log($"	{item.action.Method.Name} :: {item.action.Target}", item.action.Target as Object);
                }

                Debug.Log("	" + item.trace);
            }

            Debug.LogWarning("Module Events:");
            Debug.Log("WindowSystemInput.onPointerUp: " + WindowSystemInput.onPointerUp.Count());
            Debug.Log("WindowSystemInput.onPointerDown: " + WindowSystemInput.onPointerDown.Count());
            Debug.Log("WindowSystemInput.onAnyKeyDown: " + WindowSystemInput.onAnyKeyDown.Count());

            Debug.LogWarning("Profile Events:");
            var localProfile = SocialUtils.GetActive().GetLocalProfileForEdit();
            var types = System.Enum.GetValues(typeof(CallbackEventType));
            // Goes through every CallbackEventType value and prints the profile's handlers for
            // each.
            foreach (CallbackEventType typeObj in types)
            {
                Debug.Log(typeObj);
                // The try is per type, so an exception for one type is logged and the loop goes on
                // to the next.
                try
                {
                    var list = localProfile.GetEvents(typeObj);
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            Debug.Log($"	{item.Method.Name} :: {item.Target}", item.Target as Object);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                }
            }

            return string.Empty;
        }

        [Executable, Help("Show alive objects state")]
        public string Count()
        {
            // A full collection followed by waiting for finalizers clears weak references to dead
            // objects before they are counted; Save, Diff, Alive and AliveBattle do the same.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            var total = WeakReferenceInfo.GetCount();
            Debug.Log("References count: " + total);

            return string.Empty;
        }

        [Executable, Help("Save weak reference info state")]
        public string Save()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            WeakReferenceInfo.Save();

            return string.Empty;
        }

        [Executable, Help("Show memory type diffs")]
        public string Diff()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Debug.Log("-----------------------------");
            // Each key-value pair is printed as "key: value" between divider lines.
            var list = WeakReferenceInfo.CompareTypenames();
            foreach (var kv in list)
            {
                Debug.Log(kv.Key + ": " + kv.Value);
            }
            Debug.Log("-----------------------------");

            return string.Empty;
        }

        [Executable, Help("Show alive objects state")]
        public string Alive()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Debug.Log("-----------------------------");
            var list = WeakReferenceInfo.GetAliveTypes();
            for (var i = 0; i < list.Count; ++i)
            {
                Debug.Log(list[i]);
            }

            Debug.Log(string.Format("COUNT: {0}", list.Count));
            Debug.Log("-----------------------------");

            return string.Empty;
        }

        [Executable, Help("Show battle alive objects state")]
        public string AliveBattle()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Debug.Log("-----------------------------");
            var list = WeakReferenceInfo.GetAliveBattleTypes();
            for (var i = 0; i < list.Count; ++i)
            {
                Debug.Log(list[i]);
            }

            Debug.Log(string.Format("COUNT: {0}", list.Count));
            Debug.Log("-----------------------------");

            return string.Empty;
        }

        [Executable, Help("Calls both Collect and Unload")]
        public string Clean()
        {
            // Collection runs before asset unloading.
            this.Collect();
            this.Unload();

            return string.Empty;
        }

        [Executable, Help("Tween")]
        public string TweensCount()
        {
            // Only calls TweenerGlobal.Count; nothing is returned to the screen.
            TweenerGlobal.Count();
            return string.Empty;
        }

        [Executable, Help("Calls System.GC.Collect()")]
        public string Collect()
        {
            // Collects generations 0 and 1 only.
            System.GC.Collect(1);

            return string.Empty;
        }

        [Executable, Help("Calls System.GC.Collect(0) (SGen based)")]
        public string CollectSGen()
        {
            System.GC.Collect(0);

            return string.Empty;
        }

        [Executable, Help("Unload unused assets")]
        public string Unload()
        {
            Resources.UnloadUnusedAssets();

            return string.Empty;
        }

        [Executable, Help("Prints current memory usage")]
        public string Memory()
        {
            // Passing true lets a collection run before the total is read.
            long memory = System.GC.GetTotalMemory(true);
            // The format groups digits with spaces and Trim removes the separators left in front
            // of short numbers, so 1234567 prints "1 234 567".
            this.screen.AddLine(string.Format("Memory: {0} bytes", memory.ToString("### ### ### ##0").Trim()));
            if (this.lastMemorySize != 0)
            {
                long delta = memory - this.lastMemorySize;
                // The sign comes from delta and the digits from its absolute value; previous 1000
                // and current 800 give "-200".
                this.screen.AddLine(string.Format("Delta: {0}{1} bytes", (delta < 0 ? "-" : "+"), Mathf.Abs(delta).ToString("### ### ### ##0").Trim()));
            }
            // Counts generation 0 collections since the process started.
            this.screen.AddLine(string.Format("Operations: {0}", System.GC.CollectionCount(0)));
            // Stored after printing so the next call compares against this reading.
            this.lastMemorySize = memory;

            return string.Empty;
        }
    }
}
