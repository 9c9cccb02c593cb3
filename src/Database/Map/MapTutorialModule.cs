/*
 * Chooses the tutorial screens for the current runtime platform and tracks the tutorial screens in
 * use. Items pair platforms with screens, and the first item that matches the platform wins.
 * RegisterWindows pools each screen and registers it with the window system, while callers fill
 * and empty the list of screens in use through AddWindow, RemoveWindow and Reset.
 */
using System.Collections.Generic;
using BRINOLIO.UI.GameplayTutorial;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.Map
{
    public class MapTutorialModule : MapModuleBase
    {
        [System.Serializable]
        public class Item
        {
            public RuntimePlatform[] platforms;
            public TutorialScreenBase[] windows;

            /// <summary>
            /// True only when the current runtime platform appears in platforms.
            /// </summary>
            public bool IsValid()
            {
                RuntimePlatform platform = WindowSystem.GetCurrentRuntimePlatform();
                for (int i = 0; i < this.platforms.Length; i++)
                {
                    if (this.platforms[i] == platform)
                        return true;
                }

                return false;
            }
        }
        
        public Item[] items;
        public TutorialScreenBase[] windows;

        readonly List<TutorialScreenBase> currentWindows = new List<TutorialScreenBase>();
        
        /// <summary>
        /// Returns the screens of the first matching item in array order, or null when items is
        /// null or no item matches.
        /// </summary>
        public TutorialScreenBase[] GetPlatformWindows()
        {
            if (this.items != null)
            {
                for (int i = 0; i < this.items.Length; ++i)
                {
                    Item item = this.items[i];
                    if (item.IsValid() == true)
                    {
                        return item.windows;
                    }
                }
            }

            return null;
        }

        public void RegisterWindows(TutorialScreenBase[] screens)
        {
            for (int i = 0; i < screens.Length; i++)
            {
                var screen = screens[i];
                // The pool is created before the screen is registered.
                screen.CreatePool();
                WindowSystem.RegisterWindow(screen);
            }
        }

        public void RemoveWindow(TutorialScreenBase screen)
        {
            this.currentWindows.Remove(screen);
        }

        public void AddWindow(TutorialScreenBase screen)
        {
            this.currentWindows.Add(screen);
        }

        public void Reset()
        {
            this.currentWindows.Clear();
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<TutorialScreenBase> GetWindows()
        {
            return this.currentWindows;
        }

        /// <summary>
        /// False when no item matches or the matching item has no screens.
        /// </summary>
        public bool IsValid()
        {
            var windows = this.GetPlatformWindows();
            return (windows != null && windows.Length > 0);
        }
    }
}
