/*
 * Admin-only console commands, aliased as uiws, that drive WindowSystem directly. They find and
 * hide single windows by type name, hide and clean all windows, reopen the default set and measure
 * memory around a full cleanup. The single-window commands search opened windows, including
 * invisible ones, and print every window in the current list when nothing matches. The bulk
 * commands print a waiting line and report completion only when the WindowSystem callback fires.
 */
using System;
using System.Linq;
using BRINOLIO.UI.Gameplay;
using UnityEngine;
using BRINOLIO.ServerApi;
using BRINOLIO.Menu;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("uiws")]
    [AccessLevel(AccessGroup.Admin)]
    public class UIWindowsSystem : SubModuleBase
    {
        [Executable]
        [Help("Forces clean all windows")]
        public void CleanForced()
        {
            WindowSystem.Clean(true);
        }

        [Executable]
        [Help("Open default windows")]
        public void Default()
        {
            WindowSystem.ShowDefault();
        }

        [Executable]
        [Help("Hide window by type")]
        public void Hide(string type)
        {
            // A window matches when the text equals its full type name or its short class name,
            // ignoring case; for example, mainmenuscreen matches MainMenuScreen in any namespace.
            var window = WindowSystem.FindOpened<WindowBase>(x => x.GetType().ToString().ToLower() == type.ToLower() || x.GetType().Name.ToLower() == type.ToLower(), checkVisibility: false);
            if (window != null)
            {
                window.Hide(() =>
                {
                    // The history is refreshed only after the hide has completed.
                    WindowSystem.RefreshHistory();
                });
            }
            else
            {
                this.screen.AddLine("Screen not found. Use from this list only: (case-insensitive)");
                var list = WindowSystem.GetCurrentList();
                foreach (var w in list)
                {
                    this.screen.AddLine(string.Format("{0} ({1})", w.GetType(), w.GetType().Name));
                }
            }
        }

        [Executable]
        [Help("Hide window and clean")]
        public void HideAndClean(string type)
        {
            var window = WindowSystem.FindOpened<WindowBase>(x => x.GetType().ToString().ToLower() == type.ToLower() || x.GetType().Name.ToLower() == type.ToLower(), checkVisibility: false);
            if (window != null)
            {
                window.Hide(() =>
                {
                    // Cleaning starts inside the hide callback, so the window is cleaned only
                    // after it has been hidden, and the history is refreshed last.
                    WindowSystem.CleanWindow(window, true, () =>
                    {
                        WindowSystem.RefreshHistory();
                    });
                }, true, true);
            }
            else
            {
                this.screen.AddLine("Screen not found. Use from this list only: (case-insensitive)");
                var list = WindowSystem.GetCurrentList();
                foreach (var w in list)
                {
                    this.screen.AddLine(string.Format("{0} ({1})", w.GetType(), w.GetType().Name));
                }
            }
        }

        [Executable]
        [Help("Hide all unused and clean")]
        public void HideAllAndCleanUnused()
        {
            var windows = WindowSystem.GetActiveWindows();
            this.screen.AddLine("Waiting...");
            // Unlike HideAllAndClean, this command passes the list of active windows instead of
            // null.
            WindowSystem.HideAllAndClean(windows, () =>
            {
                this.screen.AddLine("Completed!");
            });
        }

        [Executable]
        [Help("Hide all and clean")]
        public void HideAllAndClean()
        {
            this.screen.AddLine("Waiting...");
            WindowSystem.HideAllAndClean((WindowBase)null, () =>
            {
                this.screen.AddLine("Completed!");
            });
        }

        [Executable]
        [Help("Hide and clean current windows and opens default")]
        public void Restart()
        {
            this.screen.AddLine("Waiting...");
            WindowSystem.HideAllAndClean((WindowBase)null, () =>
            {
                // The default windows open only in the cleanup callback, so they are not cleaned
                // along with the old ones.
                this.Default();
                this.screen.AddLine("Completed!");
            }, true, false);
        }

        [Executable]
        [Help("Run memory test")]
        public void MemoryTest()
        {
            this.screen.AddLine("-----------------------------------------------------------");
            this.screen.AddLine("Current State:");
            // Memory is reported by running gc console commands through ConsoleManager. The first
            // report runs before cleanup, and the second runs after a full collection in the
            // completion callback.
            ConsoleManager.instance.OnCommand("gc memory");
            this.screen.AddLine(string.Empty);

            this.screen.AddLine("Cleanup:");
            WindowSystem.HideAllAndClean((WindowBase)null, () =>
            {
                ConsoleManager.instance.OnCommand("gc cleanfull");
                this.screen.AddLine("After Cleanup State:");
                ConsoleManager.instance.OnCommand("gc memory");
                this.screen.AddLine("-----------------------------------------------------------");
            });
        }
    }
}
